/*
 * Checks MainWindowLoadedCommand. With an InitialFilePath set, it opens that file through
 * OpenDocumentCommand; once none is left, it runs NewDocumentCommand. All the commands share one
 * CommandHandler and one data context.
 */
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.MainWindow;
using ThopEasyPlus.Tests.DataModel;
using Xunit;

namespace ThopEasyPlus.Tests.Startup
{
    public class MainWindowLoadedCommandTests
    {
        [Fact]
        public void TheFileFromTheCommandLineOpensOnce_OtherwiseANewDocumentStarts()
        {
            var commandHandler = new CommandHandler();
            var dataContext = new DocumentDataContext { InitialFilePath = "/data/1234_5.log" };
            var newDocumentCommand = new NewDocumentCommand(commandHandler);
            // No file dialog answers: the file opens without it.
            var openDocumentCommand = new OpenDocumentCommand(commandHandler, dataContext, new ShowFileDialogHelper());
            var command = new MainWindowLoadedCommand(commandHandler, newDocumentCommand, openDocumentCommand, dataContext);

            command.Execute(null);

            // The path ends in .log and the loaded type is Log, while the new-document command did
            // not run.
            Assert.Equal("/data/1234_5.log", dataContext.LoadedFilePath);
            Assert.Equal(FileType.Log, dataContext.LoadedFileType);
            Assert.False(newDocumentCommand.CommandData.ExecuteSuccess);

            // The same command runs again; InitialFilePath is empty by now, so this time a new
            // document is started.
            command.Execute(null);

            Assert.Equal(string.Empty, dataContext.InitialFilePath);
            Assert.True(newDocumentCommand.CommandData.ExecuteSuccess);
        }
    }
}
