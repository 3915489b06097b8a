/*
 * Marker interface that ties the main-window closing command to its command data.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public interface IMainWindowClosingCommand : ICommand<MainWindowClosingCommandData>
    {
    }
}
