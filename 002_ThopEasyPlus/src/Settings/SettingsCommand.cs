using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.Settings
{
    /// <summary>
    /// Shows the settings dialog; the view model stores the settings when the user presses OK.
    /// </summary>
    public class SettingsCommand : CommandBase<SettingsCommandData>, ISettingsCommand
    {
        private readonly ISettingsViewModel settingsViewModel;
        private readonly IShowDialog showDialog;

        public SettingsCommand(ICommandHandler commandHandler, ISettingsViewModel settingsViewModel, IShowDialog showDialog)
            : base(commandHandler)
        {
            this.settingsViewModel = settingsViewModel;
            this.showDialog = showDialog;
        }

        /// <summary>
        /// Returns true only when the user closed the dialog with OK.
        /// </summary>
        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            bool success = false;
            if (prePerformSuccess)
            {
                var dialogResult = this.showDialog.ShowDialogModal(this.settingsViewModel, "Settings");
                if (dialogResult.HasValue)
                {
                    success = dialogResult.Value;
                }
            }
            return success;
        }
    }
}
