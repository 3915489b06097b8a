namespace Meltenex.Infrastructure.UserNotification
{
    /// <summary>
    /// Declares the event that a handler subscribes to in order to display file dialogs.
    /// </summary>
    public interface IShowFileDialogRegistrar
    {
        event ShowFileDialogHandler PerformShowFileDialog;
    }
}
