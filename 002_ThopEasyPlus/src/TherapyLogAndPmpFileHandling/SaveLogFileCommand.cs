/*
 * After a successful pre-perform step, this command asks the user for a target file through a save
 * dialog. It stores the chosen path in CommandData.FilePath for later steps.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Unity;
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlusRes;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public class SaveLogFileCommand : CommandBase<SaveLogFileCommandData>, ISaveLogFileCommand
    {
        public SaveLogFileCommand(ICommandHandler commandHandler)
                : base(commandHandler)
        {
        }

        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            var returnValue = false;
            if (prePerformSuccess)
            {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.DefaultExt = ".log";
                // Starts in the current user's documents folder; .log is appended when the typed
                // name has no extension.
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog.Filter = string.Format("{0}|{1}|{2}", DataContextRes.FileDialogFilterLogFiles,
                    DataContextRes.FileDialogFilterThopEasyFiles, DataContextRes.FileDialogFilterThopEasyPlusFiles);
                var dialogResult = saveFileDialog.ShowDialog();
                if (dialogResult == true)
                {
                    // FilePath keeps its previous value when the dialog is cancelled.
                    CommandData.FilePath = saveFileDialog.FileName;
                }
                // The result is true only when the user confirmed a file; a failed pre-perform
                // step returns false without showing the dialog.
                returnValue = (bool)dialogResult;
            }
            return returnValue;
        }
    }
}
