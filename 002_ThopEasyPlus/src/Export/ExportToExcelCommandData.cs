/*
 * Holds the success flags and the target file path for the Excel export command.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    public class ExportToExcelCommandData : ICommandData
    {
        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }

        public string FilePath { get; set; }
    }
}
