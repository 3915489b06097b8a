/*
 * Declares the center-tracking-line command, with all behaviour inherited from CommandBase on the
 * given handler.
 */
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.GraphView
{
  public class CenterTrackingLineCommand : CommandBase<CenterTrackingLineCommandData>, ICenterTrackingLineCommand
  {
    public CenterTrackingLineCommand(ICommandHandler commandHandler) : base(commandHandler)
    {
    }
  }

}
