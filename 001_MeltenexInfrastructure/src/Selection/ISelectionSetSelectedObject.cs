/*
 * Declares a registrar that is told when a sender sets the selected object of type T.
 */
namespace Meltenex.Infrastructure.Selection
{
    public interface ISelectionSetSelectedObject<in T> : ISelectionRegistrarBase
    {
        void SetSelectedObject(object sender, T selectedObject);
    }
}
