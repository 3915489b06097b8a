using System.Windows;
using System.Windows.Input;

namespace ObleRen.Controls
{
    /// <summary>
    /// Extension methods for checking whether a mouse is inside
    /// the specified framework element.
    /// </summary>
    internal static class FrameworkElementExtensions
    {
        /// <summary>
        /// True when the mouse is within the element's laid-out bounds, edges included.
        /// </summary>
        public static bool ContainsMouse(this FrameworkElement frameworkElement)
        {
            // Position is relative to the element, so its top-left is (0, 0).
            Point mousePoint = Mouse.GetPosition(frameworkElement);
            return mousePoint.X >= 0 && mousePoint.X <= frameworkElement.ActualWidth 
                && mousePoint.Y >= 0 && mousePoint.Y <= frameworkElement.ActualHeight;
        }
    }
}
