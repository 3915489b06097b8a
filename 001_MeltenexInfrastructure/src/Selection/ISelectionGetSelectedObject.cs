/*
 * Declares a registrar that answers requests for the selected object of type T; SelectionHandler
 * calls its method with T as the result type.
 */
namespace Meltenex.Infrastructure.Selection
{
    public interface ISelectionGetSelectedObject<in T> : ISelectionRegistrarBase
    {
        TResult GetSelectedObject<TResult>(object sender);
    }
}
