using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    /// <summary>
    /// Carries one pump library window message from WndProc to the commands registered for
    /// WindowMessageReceivedCommandData, which do the work in their OnPerform.
    /// </summary>
    public class WindowMessageReceivedCommand : CommandBase<WindowMessageReceivedCommandData>, IWindowMessageReceivedCommand
    {
        public WindowMessageReceivedCommand(ICommandHandler commandHandler) : base(commandHandler)
        {
        }
    }
}
