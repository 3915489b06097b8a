using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    /// <summary>
    /// Carries no logic of its own; resetting the zoom is done by registrars on the command handler.
    /// </summary>
    public class ResetZoomCommand : CommandBase<ResetZoomCommandData>, IResetZoomCommand
    {
        public ResetZoomCommand(ICommandHandler commandHandler) : base(commandHandler)
        {
        }
    }
}
