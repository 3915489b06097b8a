namespace Meltenex.Infrastructure.Selection
{
    /// <summary>
    /// Marker for everything that registers with the selection handler.
    /// </summary>
    public interface ISelectionRegistrarBase
    {
    }
}
