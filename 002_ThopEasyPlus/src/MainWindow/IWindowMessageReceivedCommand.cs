/*
 * Empty command interface tying ICommand to WindowMessageReceivedCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public interface IWindowMessageReceivedCommand : ICommand<WindowMessageReceivedCommandData>
    {
    }
}
