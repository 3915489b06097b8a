/*
 * Shows a dialog when an interaction request fires. It takes InteractionRequestedEventArgs whose
 * context is a NotificationShowDialog and builds a DialogView from its content, title and dialog
 * settings, owned by the main window. A modal dialog blocks and writes its result back to the
 * notification. A non-modal dialog returns at once and leaves DialogResult untouched.
 */
using System.Windows;
using System.Windows.Interactivity;
using Meltenex.Infrastructure.InteractionRequest;

namespace ThopEasyPlus.MainWindow
{
    public class PopupChildWindowAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            InteractionRequestedEventArgs interactionRequestedEventArgs = parameter as InteractionRequestedEventArgs;

            // Any other parameter, or a context of another type below, is ignored without error.
            if (interactionRequestedEventArgs == null)
                return;

            var notificationShowDialog = interactionRequestedEventArgs.Context as NotificationShowDialog;

            if (notificationShowDialog != null)
            {
                Window popupChild = new DialogView()
                {
                    DialogContext = notificationShowDialog.Content,
                    Title = notificationShowDialog.Title,
                    HideCancelButton = notificationShowDialog.DialogSettings.HideCancelButton,
                    HideOkButton = notificationShowDialog.DialogSettings.HideOkButton,
                    ResizeMode = notificationShowDialog.DialogSettings.ResizeMode,
                    ShowInTaskbar = notificationShowDialog.DialogSettings.ResizeMode != ResizeMode.NoResize
                };
                // The owner is set for both modes, so the popup stays above the main window and
                // closes with it.
                popupChild.Owner = Application.Current.MainWindow;

                if (notificationShowDialog.DialogSettings.ShowAsModal)
                {
                    popupChild.Owner = Application.Current.MainWindow;
                    // ShowDialog returns a nullable bool, so the result may be true, false or
                    // null.
                    notificationShowDialog.DialogResult = popupChild.ShowDialog();
                }
                else
                {
                    popupChild.Show();
                }
            }
        }
    }
}
