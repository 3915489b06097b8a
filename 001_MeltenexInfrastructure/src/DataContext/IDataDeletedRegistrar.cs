/*
 * Declares a registrar hook that receives data of type D after it is deleted.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataDeletedRegistrar<in D> : IDataRegistrarBase
    {
        void OnDataDeleted(D data);
    }
}
