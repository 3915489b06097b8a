/*
 * Empty command interface tying ICommand to ResetZoomCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public interface IResetZoomCommand : ICommand<ResetZoomCommandData>
    {
    }
}
