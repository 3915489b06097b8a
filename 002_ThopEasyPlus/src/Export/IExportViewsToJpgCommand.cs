/*
 * Empty command interface tying ICommand to ExportViewsToJpgCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    public interface IExportViewsToJpgCommand : ICommand<ExportViewsToJpgCommandData>
    {
    }
}
