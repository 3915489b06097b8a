/*
 * Command for zooming out; all of its behaviour comes from CommandBase with ZoomOutCommandData.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public class ZoomOutCommand : CommandBase<ZoomOutCommandData>, IZoomOutCommand
    {
        public ZoomOutCommand(ICommandHandler commandHandler) : base(commandHandler)
        {
        }
    }
}
