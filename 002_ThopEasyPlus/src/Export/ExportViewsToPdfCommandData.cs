/*
 * Holds the success flags and the target file path for exporting views to PDF.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    public class ExportViewsToPdfCommandData : ICommandData
    {
        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }

        public string FilePath { get; set; }
    }
}
