/*
 * Declares a hub where selection registrars are added and removed and through which senders get or
 * set the selected object of a type.
 */
namespace Meltenex.Infrastructure.Selection
{
    public interface ISelectionHandler
    {
        void AddRegistrar(ISelectionRegistrarBase selectionRegistrar);

        void RemoveRegistrar(ISelectionRegistrarBase selectionRegistrar);

        T GetSelectedObject<T>(object sender);

        void SetSelectedObject<T>(object sender, T selectedObject);
    }
}
