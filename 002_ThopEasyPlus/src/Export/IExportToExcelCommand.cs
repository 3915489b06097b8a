/*
 * Empty command interface tying ICommand to ExportToExcelCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    public interface IExportToExcelCommand : ICommand<ExportToExcelCommandData>
    {
    }
}
