/*
 * Runs one OpenDocumentCommand through four cases, against DocumentDataContext and a file dialog
 * whose handler plays the user's answer. A parameter naming an existing file loads without the
 * dialog. A null parameter opens the dialog at CommandData.FilePath and loads the chosen file. A
 * cancelled dialog fails and clears FilePath, and a refused unsaved-changes prompt fails before
 * anything loads. The command's CommandData carries over from one call to the next.
 */
using System;
using System.IO;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.DataModel;
using Xunit;

namespace ThopEasyPlus.Tests.DataModel
{
    public class OpenDocumentCommandTests
    {
        [Fact]
        public void AnExistingFileOpensWithoutTheDialog_OtherwiseTheDialogChooses_CancelOpensNothing()
        {
            var dataContext = new DocumentDataContext();
            // The file dialog as MainWindowViewModel answers it: the chosen file, or cancel.
            var fileDialog = new ShowFileDialogHelper();
            string startFolder = null;
            string filter = null;
            string chosenFile = null;
            // The handler records the start folder and filter the command asked with, writes the
            // answer back into the notification's FilePath, and returns false to stand for cancel.
            fileDialog.PerformShowFileDialog += notification =>
            {
                startFolder = notification.FilePath;
                filter = notification.Filter;
                notification.FilePath = chosenFile;
                return chosenFile != null;
            };
            var command = new OpenDocumentCommand(new CommandHandler(), dataContext, fileDialog);
            // The file is written to disk so that it exists, which is the case where the parameter
            // is opened directly; its .log extension sets the expected type.
            string recentFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            File.WriteAllText(recentFile, string.Empty);
            try
            {
                command.Execute(recentFile);
                Assert.Null(startFolder);
                Assert.Equal(recentFile, dataContext.LoadedFilePath);
                Assert.Equal(FileType.Log, dataContext.LoadedFileType);

                chosenFile = "/data/Therapy.thpx";
                // With no parameter, the dialog starts in CommandData.FilePath, so this value is
                // what startFolder records.
                command.CommandData.FilePath = "/data";
                command.Execute(null);
                Assert.Equal("/data", startFolder);
                Assert.EndsWith("|*.pmp", filter);
                Assert.Equal(chosenFile, dataContext.LoadedFilePath);
                Assert.Equal(FileType.Thpx, dataContext.LoadedFileType);
                // The filter's last entry is the pmp pattern, and the thpx extension of the chosen
                // file gives FileType.Thpx.
                Assert.True(command.CommandData.ExecuteSuccess);

                // A cancel leaves no path for the recent files.
                chosenFile = null;
                command.Execute(null);
                Assert.False(command.CommandData.ExecuteSuccess);
                // The previous successful open left the chosen file in CommandData.FilePath, so it
                // became this dialog's start.
                Assert.Equal("/data/Therapy.thpx", startFolder);
                Assert.Null(command.CommandData.FilePath);

                // Cancel at the unsaved-changes prompt.
                dataContext.UnsavedChangesPromptResult = false;
                command.CommandData.FilePath = "/data";
                // The prompt is refused before the existing file is opened, so the loaded path
                // stays the earlier one and FilePath is cleared.
                command.Execute(recentFile);
                Assert.False(command.CommandData.ExecuteSuccess);
                Assert.Null(command.CommandData.FilePath);
                Assert.Equal("/data/Therapy.thpx", dataContext.LoadedFilePath);
            }
            finally
            {
                File.Delete(recentFile);
            }
        }
    }
}
