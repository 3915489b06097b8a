/*
 * Marker interface that ties the therapy CSV export command to its command data.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    public interface IExportTherapyToCsvCommand : ICommand<ExportTherapyToCsvCommandData>
    {
    }
}
