using System.Windows;
using Meltenex.Infrastructure.InteractionRequest;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.MainWindow
{
    /// <summary>
    /// Notification that opens a dialog with the given content and carries the result back to the
    /// requester.
    /// </summary>
    public class NotificationShowDialog : Notification
    {
        #region public properties

        /// <summary>
        /// Gets or sets the Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the Content
        /// </summary>
        public IDialogContentViewModelBase Content { get; set; }

        /// <summary>
        /// Gets or sets the initial screen position of the dialog.
        /// </summary>
        public DialogSettings DialogSettings { get; set; }

        /// <summary>
        /// Gets or sets the dialog result
        /// </summary>
        public bool? DialogResult { get; set; }

        #endregion
    }
}
