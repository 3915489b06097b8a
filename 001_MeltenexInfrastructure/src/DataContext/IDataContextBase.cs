/*
 * Declares adding and removing data registrars on a data context.
 */
namespace Meltenex.Infrastructure.DataContext
{
    public interface IDataContextBase
    {
        void AddRegistrar(IDataRegistrarBase registrar);

        void RemoveRegistrar(IDataRegistrarBase registrar);
    }
}
