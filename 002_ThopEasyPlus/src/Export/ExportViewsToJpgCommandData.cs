/*
 * Command data for exporting views to JPG. It carries the two success flags that ICommandData
 * requires and a target file path, all as plain settable properties.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    public class ExportViewsToJpgCommandData : ICommandData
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
