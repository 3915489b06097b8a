/*
 * Holds the can-execute and execute success flags for the center-tracking-line command.
 */
namespace ThopEasyPlus.GraphView
{
    using Meltenex.Infrastructure.Commanding;

    public class CenterTrackingLineCommandData : ICommandData
    {
        #region Data managed by command
        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }

        #endregion
    }
}
