/*
 * Declares a service that keeps command registrars and runs a command's can-execute check and its
 * execution for given data and parameter, each returning a success flag; the data type must
 * implement ICommandData.
 */
namespace Meltenex.Infrastructure.Commanding
{
    public interface ICommandHandler
    {
        void AddRegistrar(ICommandRegistrarBase registrar);

        void RemoveRegistrar(ICommandRegistrarBase registrar);

        bool CanExecuteCommand<D>(ICommandBase<D> commandBase, D commandData, object parameter) where D : ICommandData;

        bool ExecuteCommand<D>(ICommandBase<D> commandBase, D commandData, object parameter) where D : ICommandData;
    }
}
