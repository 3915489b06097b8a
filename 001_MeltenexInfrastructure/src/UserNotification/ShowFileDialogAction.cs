namespace Meltenex.Infrastructure.UserNotification
{
    using System;
    using System.Windows;
    using System.Windows.Interactivity;
    using Microsoft.Win32;

    using Meltenex.Infrastructure.InteractionRequest;

    public class ShowFileDialogAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Displays the file dialog and collects user input on InteractionRequested.Raised
        /// </summary>
        /// <param name="parameter">The parameter to the action. If the action does not require a parameter, the parameter may be set to a null reference.</param>
        protected override void Invoke(object parameter)
        {
            // Ignores invocations that do not carry interaction-request arguments.
            var args = parameter as InteractionRequestedEventArgs;

            if (args == null)
            {
                return;
            }

            // Open or save file.
            var fileDialog = args.Context as NotificationFileDialog;
            if (fileDialog != null)
            {
                FileDialog dialog = null;
                switch (fileDialog.FileDialogType)
                {
                    case FileDialogType.OpenFileDialog:
                        dialog = new OpenFileDialog();
                        break;
                    case FileDialogType.SaveFileDialog:
                        dialog = new SaveFileDialog();
                        break;

                    default:
                        // Only the two FileDialogType values are supported.
                        throw new ArgumentOutOfRangeException();
                }
                
                dialog.DefaultExt = fileDialog.DefaultExt;
                dialog.Title = fileDialog.DialogTitle;
                dialog.Filter = fileDialog.Filter;
                // FilePath is used both as the start folder and as the preselected file name.
                dialog.InitialDirectory = fileDialog.FilePath;
                dialog.FileName = fileDialog.FilePath;

                // Blocks until the user closes the picker; the result is null, true or false.
                fileDialog.DialogResult = dialog.ShowDialog(Application.Current.MainWindow);

                // Set the FullFileName to the SelectedFile
                fileDialog.FilePath = dialog.FileName;
            }
        }
    }
}
