/*
 * Declares a registrar hook that decides whether a command with data of type T may run.
 */
namespace Meltenex.Infrastructure.Commanding
{
    public interface ICommandCanPerformRegistrar<in T> : ICommandRegistrarBase
    {
        bool OnCanPerform(T commandData, object commandParameter);
    }
}
