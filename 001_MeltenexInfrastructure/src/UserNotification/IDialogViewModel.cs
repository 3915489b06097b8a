/*
 * Declares a dialog's nullable result and the commands for its OK and Cancel buttons.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    using System.Windows.Input;

    public interface IDialogViewModel
    {
        bool? DialogResult { get; set; }

        ICommand OkCommand { get; }

        ICommand CancelCommand { get; }
    }
}
