/*
 * Joins the command and tool contracts over ZoomYToolData into one interface.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public interface IZoomYTool : ICommand<ZoomYToolData>, ITool<ZoomYToolData>
    {
    }
}
