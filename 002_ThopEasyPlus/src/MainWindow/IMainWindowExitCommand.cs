/*
 * Empty command interface tying ICommand to MainWindowExitCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public interface IMainWindowExitCommand : ICommand<MainWindowExitCommandData>
    {
    }
}
