using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    /// <summary>
    /// Defines the arguments to be used by the CSV export commands.
    /// </summary>
    public class ExportDataToCsvCommandData : ICommandData
    {
        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }

        /// <summary>
        /// Holds the path of the CSV file.
        /// </summary>
        public string FilePath { get; set; }
    }
}
