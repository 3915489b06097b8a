/*
 * Declares a WPF ICommand split into a can-perform check and pre-perform, perform and post-perform
 * steps, each later step receiving the previous step's success.
 */
namespace Meltenex.Infrastructure.Commanding
{
    using System.Windows.Input;

    public interface ICommandBase<out TD> : ICommand
    {
        TD CommandData { get; }

        bool CanPerform(object parameter);

        bool PrePerform(object parameter);

        bool Perform(object parameter, bool prePerformSuccess);

        void PostPerform(object parameter, bool performSuccess);
    }
}
