/*
 * Asks the user where to save before the save-as command runs, and stores the chosen path and the
 * file type taken from its extension in CommandData. PrePerform returns true only when the dialog
 * is confirmed.
 */
using System.IO;
using Meltenex.Infrastructure.Commanding;
using Microsoft.Win32;

namespace ThopEasyPlus.DataModel
{
    public class SaveAsDocumentCommand : CommandBase<SaveAsDocumentCommandData>, ISaveAsDocumentCommand
    {
        public SaveAsDocumentCommand(ICommandHandler commandHandler)
            : base(commandHandler)
        {
        }
        #region Methods 

        public override bool PrePerform(object parameter)
        {
            Log.Info("SaveAsDocumentCommand triggered.");
            bool prePerformSuccess = false;

            var saveFileDialog = new SaveFileDialog();
            // The default extension is "thpx", the one FileTypeMapper maps to Thpx.
            saveFileDialog.DefaultExt = "thpx";
            saveFileDialog.Filter = ThopEasyPlusRes.DataContextRes.FileDialogFilterThopEasyPlusFiles;
            // Reset before the dialog opens, so a cancelled dialog leaves the type Unsupported
            // while FilePath keeps whatever it held before.
            CommandData.FileType = FileType.Unsupported;
            var result = saveFileDialog.ShowDialog(System.Windows.Application.Current.MainWindow);

            // ShowDialog returns bool?, and a null result counts as a cancel.
            if (result.GetValueOrDefault())
            {
                var ext = Path.GetExtension(saveFileDialog.FileName);
                CommandData.FileType = FileTypeMapper.ExtensionToType(ext);
                CommandData.FilePath = saveFileDialog.FileName;
                prePerformSuccess = true;
            }

            return prePerformSuccess;
        }
        #endregion
    }
}
