/*
 * Adds an attached bool property, IsFocused, that gives keyboard focus to the element when it
 * becomes true, so a view model can move focus through a binding.
 */
using System.Windows;

namespace ThopEasyPlus.GraphView
{
    public static class OxyPlotFocusExtension
    {
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached(
                "IsFocused",
                typeof(bool),
                typeof(OxyPlotFocusExtension),
                new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));


        static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast throws if the property is set on something that is not a UIElement. Setting
            // true again raises no change, so focusing a second time needs a false first.
            var uie = (UIElement)d;
            if ((bool)e.NewValue)
            {
                uie.Focus(); // Don't care about false values.
            }
        }
    }
}
