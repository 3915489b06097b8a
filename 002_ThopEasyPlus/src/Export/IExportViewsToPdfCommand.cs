/*
 * Empty command interface tying ICommand to ExportViewsToPdfCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    public interface IExportViewsToPdfCommand : ICommand<ExportViewsToPdfCommandData>
    {
    }
}
