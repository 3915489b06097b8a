using System.Windows;
using System.Windows.Controls;
using ThopEasyPlus.EventView;
using ThopEasyPlus.GraphView;
using ThopEasyPlus.TherapyView;

namespace ThopEasyPlus.Pane
{
    /// <summary>
    /// Class PaneTemplateSelector.
    /// </summary>
    public class PaneTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the event view template.
        /// </summary>
        /// <value>The event view template.</value>
        public DataTemplate EventViewTemplate { get; set; }

        /// <summary>
        /// Gets or sets the graph view template.
        /// </summary>
        /// <value>The graph view template.</value>
        public DataTemplate GraphViewTemplate { get; set; }

        /// <summary>
        /// Gets or sets the therapy view template.
        /// </summary>
        /// <value>The therapy view template.</value>
        public DataTemplate TherapyViewTemplate { get; set; }

        /// <summary>
        /// Selects the template.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="container">The container.</param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Picks the pane template by the view model type; the order of checks matters only for
            // a type that derives from more than one of them.
            if (item is EventViewModel)
            {
                return this.EventViewTemplate;
            }

            if (item is GraphViewModel)
            {
                return this.GraphViewTemplate;
            }

            if (item is TherapyViewModel)
            {
                return this.TherapyViewTemplate;
            }

            // Any other item falls back to the default selection.
            return base.SelectTemplate(item, container);
        }
    }
}
