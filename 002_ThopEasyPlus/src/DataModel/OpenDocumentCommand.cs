using System.IO;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlusRes;

namespace ThopEasyPlus.DataModel
{
    /// <summary>
    /// Opens a .thpx, .thp, .log or .pmp file. A parameter naming an existing file, as an entry of
    /// the recently used files passes, opens without the dialog; otherwise the open file dialog
    /// starts in the folder or file that CommandData.FilePath gives, else in the parameter's.
    /// </summary>
    public class OpenDocumentCommand : CommandBase<OpenDocumentCommandData>, IOpenDocumentCommand
    {
        private readonly IDataContext dataContext;
        private readonly IShowFileDialog showFileDialog;

        public OpenDocumentCommand(ICommandHandler commandHandler, IDataContext dataContext, IShowFileDialog showFileDialog)
            : base(commandHandler)
        {
            this.dataContext = dataContext;
            this.showFileDialog = showFileDialog;
        }

        /// <summary>
        /// Cancel at the unsaved-changes prompt or in the dialog stops the command and clears
        /// CommandData.FilePath, so no path reaches the recently used files.
        /// </summary>
        public override bool PrePerform(object parameter)
        {
            Log.Info("OpenDocumentCommand triggered.");
            if (!dataContext.CheckForUnsavedChanges())
            {
                CommandData.FilePath = null;
                return false;
            }

            var filePath = parameter as string;
            if (!File.Exists(filePath))
            {
                var notificationFileDialog = new NotificationFileDialog
                {
                    FileDialogType = FileDialogType.OpenFileDialog,
                    FilePath = string.IsNullOrEmpty(CommandData.FilePath) ? filePath : CommandData.FilePath,
                    Filter = string.Format("{0}|{1}|{2}|{3}", DataContextRes.FileDialogFilterThopEasyPlusFiles,
                                           DataContextRes.FileDialogFilterThopEasyFiles, DataContextRes.FileDialogFilterLogFiles,
                                           DataContextRes.FileDialogFilterPumpFiles)
                };
                if (showFileDialog.ShowFileDialog(notificationFileDialog) != true)
                {
                    CommandData.FilePath = null;
                    return false;
                }
                filePath = notificationFileDialog.FilePath;
            }

            CommandData.FilePath = filePath;
            CommandData.FileType = FileTypeMapper.ExtensionToType(Path.GetExtension(filePath));
            return true;
        }

        /// <summary>
        /// Loads CommandData.FilePath; called directly for a file given on the command line.
        /// </summary>
        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            return prePerformSuccess && dataContext.LoadData(CommandData.FilePath, CommandData.FileType);
        }
    }
}
