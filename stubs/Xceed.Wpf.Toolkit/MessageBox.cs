// Stand-in for Xceed.Wpf.Toolkit's MessageBox (Extended WPF Toolkit), which no registry here serves.
// Only the Show overloads that UserNotification calls; each shows the framework's message box.
using System.Windows;

namespace Xceed.Wpf.Toolkit
{
    public static class MessageBox
    {
        public static MessageBoxResult Show(Window owner, string messageText)
        {
            return Show(owner, messageText, string.Empty);
        }

        public static MessageBoxResult Show(Window owner, string messageText, string caption)
        {
            return Show(owner, messageText, caption, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button)
        {
            return Show(owner, messageText, caption, button, MessageBoxImage.None);
        }

        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return Show(owner, messageText, caption, button, icon, MessageBoxResult.None);
        }

        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            // The framework's box needs a window for an owner; without one it is shown unowned.
            return owner == null
                ? System.Windows.MessageBox.Show(messageText, caption, button, icon, defaultResult)
                : System.Windows.MessageBox.Show(owner, messageText, caption, button, icon, defaultResult);
        }

        /// <summary>
        /// The framework's message box cannot be styled, so the style is not applied.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, Style messageBoxStyle)
        {
            return Show(owner, messageText, caption, button, icon, defaultResult);
        }
    }
}
