/*
 * Command data with two settable success flags, one for CanExecute and one for Execute.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public class ResetZoomCommandData : ICommandData
    {
        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }
    }
}
