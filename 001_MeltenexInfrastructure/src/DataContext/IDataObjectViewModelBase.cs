/*
 * Declares a view model exposing a read-only data context and a settable data object.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataObjectViewModelBase<D, T>
    {
        D DataContext { get; }

        T DataObject { get; set; }
    }
}
