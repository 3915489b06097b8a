/*
 * Declares showing a file dialog described by a notification, returning its nullable result.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    public interface IShowFileDialog
    {
        bool? ShowFileDialog(NotificationFileDialog notificationFileDialog);
    }
}
