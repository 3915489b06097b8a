/*
 * Declares a registrar hook called at a command's perform step, given whether the command's own
 * perform succeeded.
 */
namespace Meltenex.Infrastructure.Commanding
{
    public interface ICommandPerformRegistrar<in T> : ICommandRegistrarBase
    {
        bool OnPerform(T commandData, object commandParameter, bool commandPerformSuccess);
    }
}
