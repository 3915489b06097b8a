namespace Meltenex.Infrastructure.DataContext
{
    /// <summary>
    /// Marker for everything that registers with a data context.
    /// </summary>
    public interface IDataRegistrarBase
    {
    }
}
