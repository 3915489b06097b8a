/*
 * Declares a settable slot that holds the one command currently treated as active.
 */
namespace Meltenex.Infrastructure.Commanding
{
    using System.Windows.Input;

    public interface IMutexCommandManager
    {
        ICommand CurrentlyActiveCommand { get; set; }
    }
}
