/*
 * Empty command interface tying ICommand to ResetLayoutCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Pane
{
    public interface IResetLayoutCommand : ICommand<ResetLayoutCommandData>
    {
    }
}
