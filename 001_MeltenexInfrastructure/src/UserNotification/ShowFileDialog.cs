/*
 * Forwards a file dialog request to the handler subscribed to PerformShowFileDialog and returns
 * its nullable result, or null when nothing is subscribed. The handler receives the same
 * notification object, so it can write the chosen path back into it.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    using System.Xml.Serialization;

    using Meltenex.Infrastructure.InteractionRequest;

    public delegate bool? ShowFileDialogHandler(NotificationFileDialog notificationFileDialog);

    public class ShowFileDialogHelper : IShowFileDialog, IShowFileDialogRegistrar
    {
        #region Public Events

        /// <summary>
        /// Called whenever user interaction is required
        /// </summary>
        public event ShowFileDialogHandler PerformShowFileDialog;

        #endregion

        public bool? ShowFileDialog(NotificationFileDialog notificationFileDialog)
        {
            bool? result = null;
            if (PerformShowFileDialog != null)
            {
                // With several subscribers, every one runs, but only the last one's return value
                // comes back.
                result = PerformShowFileDialog(notificationFileDialog);
            }

            return result;
        }
    }
}
