/*
 * Shows message boxes through the Xceed WPF toolkit rather than the standard WPF MessageBox, which
 * the using alias selects. Every overload first logs the message text at info level. It then shows
 * the box with Application.Current.MainWindow as owner and returns the user's choice. Each
 * overload passes its arguments straight through to the matching MessageBox.Show overload.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    using System.Reflection;
    using System.Windows;

    using log4net;
    using Xceed.Wpf.Toolkit;
    using MessageBox = Xceed.Wpf.Toolkit.MessageBox;

    public class UserNotification : IUserNotification
    {
        /// <summary>
        /// One logger for the class, named after UserNotification through the declaring type of the
        /// static initializer.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public MessageBoxResult NotifyUser(string message)
        {
            // Only the message text is logged; caption, buttons and the user's answer are not.
            Log.InfoFormat("Message shown to user: {0}", message);

            // Passing the main window as owner keeps the box tied to that window.
            return MessageBox.Show(Application.Current.MainWindow, message);
        }

        public MessageBoxResult NotifyUser(string message, string caption)
        {
            Log.InfoFormat("Message shown to user: {0}", message);

            return MessageBox.Show(Application.Current.MainWindow, message, caption);
        }

        public MessageBoxResult NotifyUser(string message, string caption, MessageBoxButton messageBoxButton)
        {
            Log.InfoFormat("Message shown to user: {0}", message);

            return MessageBox.Show(Application.Current.MainWindow, message, caption, messageBoxButton);
        }

        public MessageBoxResult NotifyUser(string message, string caption, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage)
        {
            Log.InfoFormat("Message shown to user: {0}", message);

            return MessageBox.Show(Application.Current.MainWindow, message, caption, messageBoxButton, messageBoxImage);
        }

        public MessageBoxResult NotifyUser(string message, string caption, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage, MessageBoxResult defaultResult)
        {
            Log.InfoFormat("Message shown to user: {0}", message);

            return MessageBox.Show(Application.Current.MainWindow, message, caption, messageBoxButton, messageBoxImage, defaultResult);
        }

        public MessageBoxResult NotifyUser(string message, string caption, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage, MessageBoxResult defaultResult, Style messageBoxStyle)
        {
            Log.InfoFormat("Message shown to user: {0}", message);

            return MessageBox.Show(Application.Current.MainWindow, message, caption, messageBoxButton, messageBoxImage, defaultResult, messageBoxStyle);
        }
    }
}
