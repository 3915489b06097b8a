/*
 * Tool data holding a checked state plus the two success flags for CanExecute and Execute.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public class ZoomYToolData : IToolData
    {
        public bool IsChecked { get; set; }

        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }
    }
}
