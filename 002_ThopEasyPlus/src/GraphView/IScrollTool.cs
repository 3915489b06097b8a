/*
 * Empty interface making ScrollToolData both a command and a tool data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public interface IScrollTool : ICommand<ScrollToolData>, ITool<ScrollToolData>
    {
    }
}
