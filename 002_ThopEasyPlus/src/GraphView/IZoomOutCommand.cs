/*
 * Empty command interface tying ICommand to ZoomOutCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public interface IZoomOutCommand : ICommand<ZoomOutCommandData>
    {
    }
}
