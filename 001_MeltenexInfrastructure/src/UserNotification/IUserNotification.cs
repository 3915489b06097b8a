/*
 * Declares message-box overloads, each adding one more option to the one before: caption, buttons,
 * icon, default result and then style. Each returns the button the user chose. UserNotification
 * implements them with a toolkit message box owned by the main window.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    using System.Windows;

    public interface IUserNotification
    {
        MessageBoxResult NotifyUser(string message);

        MessageBoxResult NotifyUser(string message, string caption);

        MessageBoxResult NotifyUser(string message, string caption, MessageBoxButton messageBoxButton);

        MessageBoxResult NotifyUser(string message, string caption, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage);

        MessageBoxResult NotifyUser(string message, string caption, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage, MessageBoxResult defaultResult);

        MessageBoxResult NotifyUser(string message, string caption, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage, MessageBoxResult defaultResult, Style messageBoxStyle);
    }
}
