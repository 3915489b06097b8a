/*
 * Declares a registrar hook told that a named field of the data changed.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataChangedRegistrar<in D> : IDataRegistrarBase
    {
        void OnDataChanged(D data, string fieldName);
    }
}
