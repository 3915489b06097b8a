/*
 * Declares callbacks for a dialog's OK and Cancel actions.
 */
namespace Meltenex.Infrastructure.WpfHelpers
{
    public interface IDialogViewModelBase
    {
        void OnDialogOk();

        void OnDialogCancel();
    }
}
