/*
 * Chooses a pane's style by the type of its view model. Therapy, graph and event view models each
 * get their own settable style, checked in that order, and any other item falls back to
 * StyleSelector's default.
 */
using System.Windows;
using System.Windows.Controls;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.EventView;
using ThopEasyPlus.GraphView;
using ThopEasyPlus.TherapyView;

namespace ThopEasyPlus.Pane
{
    public class PanesStyleSelector : StyleSelector
    {
        public Style TherapyViewStyle { get; set; }
        public Style GraphViewStyle { get; set; }
        public Style EventViewStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // A style property left unset yields null for its view model type.
            if (item is TherapyViewModel)
                return TherapyViewStyle;

            if (item is GraphViewModel)
                return GraphViewStyle;

            if (item is EventViewModel)
                return EventViewStyle;

            return base.SelectStyle(item, container);
        }
    }
}
