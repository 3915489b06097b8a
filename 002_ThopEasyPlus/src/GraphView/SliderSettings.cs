/*
 * Binds a plot axis to two double properties of a GraphViewModel, which are chosen by lambda
 * expressions, and to fixed lower and upper range limits. The constructor turns each expression
 * into a PropertyInfo once. After that, the MaxValue and ThumbValue accessors read and write those
 * properties on the given view model through reflection, so the view model keeps owning the
 * values. A caller such as ZoomYWidget moves a slider by setting ThumbValue.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using OxyPlot.Axes;

namespace ThopEasyPlus.GraphView
{
    public class SliderSettings
    {
        #region Fields

        private readonly GraphViewModel graphViewModel;
        private readonly PropertyInfo thumbValueProperty;
        private readonly PropertyInfo maxValueProperty;

        #endregion Fields

        #region Constructors

        public SliderSettings(Axis axis, GraphViewModel graphViewModel,
                              Expression<Func<GraphViewModel, double>> thumbValueExpression,
                              Expression<Func<GraphViewModel, double>> maxValueExpression, double maxRangeLimit,
                              double minRangeLimit)
        {
            Axis = axis;
            this.graphViewModel = graphViewModel;
            MaxRangeLimit = maxRangeLimit;
            MinRangeLimit = minRangeLimit;
            // Both expressions must be plain property accesses such as vm => vm.SomeValue.
            // Resolving them here lets later reads and writes skip expression parsing.
            ParseExpressionToProperty(thumbValueExpression, out thumbValueProperty);
            ParseExpressionToProperty(maxValueExpression, out maxValueProperty);
        }

        #endregion Constructors

        #region Properties

        public Axis Axis { get; private set; }

        public double MaxValue
        {
            get
            {
                return (double)maxValueProperty.GetValue(graphViewModel, null);
            }
            set
            {
                maxValueProperty.SetValue(graphViewModel, value, null);
            }
        }

        /// <summary>
        /// Getting or setting this goes straight to the view model property picked by the thumb
        /// expression, and nothing is cached here.
        /// </summary>
        public double ThumbValue
        {
            get
            {
                return (double)thumbValueProperty.GetValue(graphViewModel, null);
            }
            set
            {
                thumbValueProperty.SetValue(graphViewModel, value, null);
            }
        }

        public double MaxRangeLimit { get; set; }

        public double MinRangeLimit { get; set; }

        #endregion Properties

        #region Methods

        private void ParseExpressionToProperty(Expression<Func<GraphViewModel, double>> expression,
                                               out PropertyInfo property)
        {
            // Both casts throw InvalidCastException if the body is not a member access or if the
            // member is a field rather than a property, so an unsuitable expression fails at
            // construction.
            var memberExpression = (MemberExpression)expression.Body;
            property = (PropertyInfo)memberExpression.Member;
        }

        #endregion Methods
    }
}
