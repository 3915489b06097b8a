/*
 * Empty interface making ZoomXToolData both a command and a tool data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public interface IZoomXTool : ICommand<ZoomXToolData>, ITool<ZoomXToolData>
    {
    }
}
