/*
 * Declares a registrar hook that receives data of type D as it is being added.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataAddingRegistrar<in D> : IDataRegistrarBase
    {
        void OnDataAdding(D data);
    }
}
