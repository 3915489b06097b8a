/*
 * Empty command interface tying ICommand to MainWindowLoadedCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public interface IMainWindowLoadedCommand : ICommand<MainWindowLoadedCommandData>
    {
    }
}
