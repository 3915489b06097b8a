/*
 * Lets code request a dialog without knowing how it is drawn. Each show method builds or takes
 * DialogSettings and forwards them, with the view model and title, to the handler subscribed to
 * PerformShowDialog. With no subscriber, each method returns null and shows nothing.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    using System.Windows;

    public delegate bool? ShowDialogHandler(IDialogContentViewModelBase viewModel, string dialogTitle, DialogSettings dialogSettings);

    public class ShowDialog : IShowDialog, IShowDialogRegistrar
    {
        #region Public Events

        /// <summary>
        /// Called whenever user interaction is required
        /// </summary>
        public event ShowDialogHandler PerformShowDialog;

        #endregion

        /// <summary>
        /// Modeless and resizable, with both buttons shown.
        /// </summary>
        public bool? ShowDialogModeless(IDialogContentViewModelBase viewModel, string dialogTitle)
        {
            bool? result = null;
            if (PerformShowDialog != null)
            {
                var dialogSettings = new DialogSettings
                    { HideCancelButton = false, HideOkButton = false, ShowAsModal = false, ResizeMode = ResizeMode.CanResize };

                result = Show(viewModel, dialogTitle, dialogSettings);
            }

            return result;
        }

        /// <summary>
        /// Modal and resizable, with both buttons shown.
        /// </summary>
        public bool? ShowDialogModal(IDialogContentViewModelBase viewModel, string dialogTitle)
        {
            bool? result = null;
            if (PerformShowDialog != null)
            {
                var dialogSettings = new DialogSettings
                    { HideCancelButton = false, HideOkButton = false, ShowAsModal = true, ResizeMode = ResizeMode.CanResize };
                
                result = Show(viewModel, dialogTitle, dialogSettings);
            }

            return result;
        }

        /// <summary>
        /// Modal and fixed in size, which matches a default DialogSettings.
        /// </summary>
        public bool? ShowDialogModalFixed(IDialogContentViewModelBase viewModel, string dialogTitle)
        {
            bool? result = null;
            if (PerformShowDialog != null)
            {
                var dialogSettings = new DialogSettings 
                    {HideCancelButton = false, HideOkButton = false, ShowAsModal = true, ResizeMode = ResizeMode.NoResize};

                result = Show(viewModel, dialogTitle, dialogSettings);
            }

            return result;
        }

        public bool? Show(IDialogContentViewModelBase viewModel, string dialogTitle, DialogSettings dialogSettings)
        {
            bool? result = null;
            if (PerformShowDialog != null)
            {
                // With several subscribers, every handler runs, but a multicast delegate call
                // returns only the last handler's result.
                result = PerformShowDialog(viewModel, dialogTitle, dialogSettings);
            }

            return result;
        }
    }
}
