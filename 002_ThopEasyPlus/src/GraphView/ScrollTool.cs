using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    /// <summary>
    /// Toggles the scroll widget of the graph; the panning itself is done by the registrars on the
    /// command handler.
    /// </summary>
    public class ScrollTool : ToolBase<ScrollToolData>, IScrollTool
    {
        public ScrollTool(ICommandHandler commandHandler)
            : base(commandHandler)
        {
            this.IsExclusive = true;
        }
    }
}
