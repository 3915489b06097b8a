/*
 * Declares ways to show a dialog for a content view model and title, returning a nullable result:
 * three preset forms and one that takes explicit DialogSettings.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    public interface IShowDialog
    {
        bool? ShowDialogModeless(IDialogContentViewModelBase viewModel, string dialogTitle);

        bool? ShowDialogModal(IDialogContentViewModelBase viewModel, string dialogTitle);

        bool? ShowDialogModalFixed(IDialogContentViewModelBase viewModel, string dialogTitle);

        bool? Show(IDialogContentViewModelBase viewModel, string dialogTitle, DialogSettings dialogSettings);
    }
}
