/*
 * Declares a registrar hook told that a named field of the data is changing.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataChangingRegistrar<in D> : IDataRegistrarBase
    {
        void OnDataChanging(D data, string fieldName);
    }
}
