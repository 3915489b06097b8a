/*
 * Connects ResetLayoutCommandData to CommandBase through the given command handler and overrides
 * no members.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Pane
{
    public class ResetLayoutCommand : CommandBase<ResetLayoutCommandData>, IResetLayoutCommand
    {
        public ResetLayoutCommand(ICommandHandler commandHandler) : base(commandHandler)
        {

        }
    }
}
