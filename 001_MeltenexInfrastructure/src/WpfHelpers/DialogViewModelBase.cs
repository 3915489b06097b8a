/*
 * Base for dialog view models: subclasses must handle OK, while cancel does nothing unless
 * overridden.
 */
namespace Meltenex.Infrastructure.WpfHelpers
{
    using System.Windows;
    using GalaSoft.MvvmLight.Command;

    public abstract class DialogViewModelBase : ViewModelBaseDisposable, IDialogViewModelBase
    {
        public abstract void OnDialogOk();

        public virtual void OnDialogCancel()
        {
        }
    }
}
