/*
 * Runs after the main window loads. When the data context has an initial file path, that file is
 * opened. Otherwise a new document is created.
 */
using System.IO;
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.DataModel;
using ThopEasyPlusRes;

namespace ThopEasyPlus.MainWindow
{
  public class MainWindowLoadedCommand : CommandBase<MainWindowLoadedCommandData>, IMainWindowLoadedCommand
  {
    private readonly INewDocumentCommand newDocumentCommand;
    private readonly IOpenDocumentCommand openDocumentCommand;
    private readonly IDataContext dataContext;

    public MainWindowLoadedCommand(ICommandHandler commandHandler, INewDocumentCommand newDocumentCommand, IOpenDocumentCommand openDocumentCommand, IDataContext dataContext) 
      : base(commandHandler)
    {
      this.newDocumentCommand = newDocumentCommand;
      this.openDocumentCommand = openDocumentCommand;
      this.dataContext = dataContext;
    }
    
    public override void PostPerform(object parameter, bool performSuccess)
    {
      // Nothing happens after a failed perform.
      if (performSuccess)
      {
        var initialFilePath = dataContext.InitialFilePath;
        if (!string.IsNullOrEmpty(initialFilePath))
        {
          openDocumentCommand.CommandData.FilePath = initialFilePath;
          // The file type comes from the path's extension, for example ".xyz" passed as-is to
          // FileTypeMapper.
          openDocumentCommand.CommandData.FileType = FileTypeMapper.ExtensionToType(Path.GetExtension(initialFilePath));
          // Calls Perform directly with prePerformSuccess set to true instead of Execute, so
          // openDocumentCommand's PrePerform step is not run here.
          openDocumentCommand.Perform(null, true);
          // reset to avoid re-opening the same file again when the user uses the main menu to create a new file
          dataContext.InitialFilePath = string.Empty;
        }
        else
        {
          // Uses Execute, unlike the open branch, so the new-document command goes through its
          // full cycle.
          newDocumentCommand.Execute(null);
        }
      }
    }
  }

}
