using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public class ZoomYTool : ToolBase<ZoomYToolData>, IZoomYTool
    {
        // The reason for having this class inherit from ToolBase instead of CommandBase is that we would like the user to be able to specify if this tool is supposed to be executed only separately or whether this functionality should be merged with the default behavior any other tools provide.
        #region Construction

        public ZoomYTool(ICommandHandler commandHandler)
            : base(commandHandler)
        {
           // Exclusive means this tool runs alone, instead of alongside the default tools.
           IsExclusive = true;
        }

        #endregion
    }
}
