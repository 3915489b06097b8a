/*
 * Declares a registrar hook called after a command performs, told whether performing succeeded; it
 * returns nothing.
 */
namespace Meltenex.Infrastructure.Commanding
{
    public interface ICommandPostPerformRegistrar<in T> : ICommandRegistrarBase
    {
        void OnPostPerform(T commandData, object commandParameter, bool commandPerformSuccess);
    }
}
