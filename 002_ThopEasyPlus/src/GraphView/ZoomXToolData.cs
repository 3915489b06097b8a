/*
 * Tool data holding a checked state plus the two success flags for CanExecute and Execute; the
 * regions group these members by the interface that declares them.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public class ZoomXToolData : IToolData
    {
        #region IToolData Members

        public bool IsChecked { get; set; }

        #endregion

        #region ICommandData Members

        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }

        #endregion
    }
}
