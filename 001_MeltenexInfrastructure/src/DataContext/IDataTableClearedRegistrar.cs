/*
 * Declares a registrar hook that receives a table of type T that was cleared.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataTableClearedRegistrar<in T> : IDataRegistrarBase
    {
        void OnTableCleared(T table);
    }
}
