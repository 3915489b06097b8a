/*
 * Declares a registrar hook that receives data of type D after it is added.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataAddedRegistrar<in D> : IDataRegistrarBase
    {
        void OnDataAdded(D data);
    }
}
