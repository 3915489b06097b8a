/*
 * Empty command interface tying ICommand to ExportDataToCsvCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    public interface IExportDataToCsvCommand : ICommand<ExportDataToCsvCommandData>
    {
    }
}
