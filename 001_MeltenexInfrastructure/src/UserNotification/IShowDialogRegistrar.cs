/*
 * Declares the event that a handler subscribes to in order to display requested dialogs.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    public interface IShowDialogRegistrar
    {
        event ShowDialogHandler PerformShowDialog;
    }
}
