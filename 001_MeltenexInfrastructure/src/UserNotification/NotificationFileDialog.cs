/*
 * Carries a file dialog request and its outcome: type, title, default extension and filter go in.
 * FilePath is both the starting path and, afterwards, the chosen file, and DialogResult is filled
 * in after the dialog closes.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    using Meltenex.Infrastructure.InteractionRequest;

    public class NotificationFileDialog : Notification
    {
        public FileDialogType FileDialogType { get; set; }

        public string FilePath { get; set; }

        public string DialogTitle { get; set; }

        public string DefaultExt { get; set; }

        public string Filter { get; set; }

        public bool? DialogResult { get; set; }
    }
}
