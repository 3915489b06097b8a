/*
 * Declares a registrar hook called at a command's pre-perform step, given the command's
 * pre-perform success, returning a flag.
 */
namespace Meltenex.Infrastructure.Commanding
{
    public interface ICommandPrePerformRegistrar<in T> : ICommandRegistrarBase
    {
        bool OnPrePerform(T commandData, object commandParameter, bool commandPrePerformSuccess);
    }
}
