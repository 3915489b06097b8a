/*
 * Closing command that adds nothing to CommandBase; its behaviour comes from the base class and
 * the command handler passed in.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public class MainWindowClosingCommand : CommandBase<MainWindowClosingCommandData>, IMainWindowClosingCommand
    {
        public MainWindowClosingCommand(ICommandHandler commandHandler) : base(commandHandler)
        {
        }
    }
}
