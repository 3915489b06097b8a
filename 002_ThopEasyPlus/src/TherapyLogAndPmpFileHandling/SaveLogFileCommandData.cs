/*
 * Command data holding the two success flags that ICommandData requires and a log file path, all
 * as plain settable properties.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public class SaveLogFileCommandData : ICommandData
    {
        #region Implementation of ICommandData

        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }

        #endregion

        #region ICommandData Members

        public string FilePath { get; set; }

        #endregion
    }
}
