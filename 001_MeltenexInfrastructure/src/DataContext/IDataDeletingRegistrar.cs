/*
 * Declares a registrar hook that receives data of type D as it is being deleted.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataDeletingRegistrar<in D> : IDataRegistrarBase
    {
        void OnDataDeleting(D data);
    }
}
