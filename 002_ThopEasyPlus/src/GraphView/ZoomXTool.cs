using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    /// <summary>
    /// Implementation of the IZoomXTool interface.
    /// This implementation provides the Tool behavior that specified in the ToolBase class.
    /// It has a ToolData with the same name as the command postfixed with Data.
    /// The command name, tool id and toolbar id are inherited from the command.
    /// </summary>
    public class ZoomXTool : ToolBase<ZoomXToolData>, IZoomXTool
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ZoomXTool class.
        /// </summary>
        /// <param name="commandHandler">The handler that processes the commands.</param>
        public ZoomXTool(ICommandHandler commandHandler)
            : base(commandHandler)
        {
            // Exclusive, so turning this tool on deactivates the other exclusive tools.
            this.IsExclusive = true;
        }

        #endregion
    }
}
