using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using Meltenex.Infrastructure.WpfHelpers;
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.Settings
{
    /// <summary>
    /// View model of the settings dialog: the pressure unit, the therapy log folder and purging.
    /// </summary>
    public class SettingsViewModel : DialogViewModelBase, ISettingsViewModel, ICommandPerformRegistrar<BrowseFolderCommandData>
    {
        private readonly ICommandHandler commandHandler;
        private readonly IChangePressureUnitCommand changePressureUnitCommand;
        private PressureUnit pressureUnit;
        private string therapyLogDirectory;
        private bool isPurgingEnabled;

        public SettingsViewModel(ICommandHandler commandHandler, IBrowseFolderCommand browseFolderCommand, IChangePressureUnitCommand changePressureUnitCommand)
        {
            this.commandHandler = commandHandler;
            this.BrowseFolderCommand = browseFolderCommand;
            this.changePressureUnitCommand = changePressureUnitCommand;

            // The folder chosen with the browse command arrives in OnPerform.
            commandHandler.AddRegistrar(this);
            this.DialogLoaded();
        }

        /// <summary>
        /// Run by the view's browse button.
        /// </summary>
        public IBrowseFolderCommand BrowseFolderCommand { get; private set; }

        public PressureUnit PressureUnit
        {
            get { return this.pressureUnit; }
            set
            {
                this.pressureUnit = value;
                RaisePropertyChanged(() => PressureUnit);
            }
        }

        public string TherapyLogDirectory
        {
            get { return this.therapyLogDirectory; }
            set
            {
                this.therapyLogDirectory = value;
                RaisePropertyChanged(() => TherapyLogDirectory);
            }
        }

        public bool IsPurgingEnabled
        {
            get { return this.isPurgingEnabled; }
            set
            {
                this.isPurgingEnabled = value;
                RaisePropertyChanged(() => IsPurgingEnabled);
            }
        }

        public IDialogViewModel DialogViewModel { get; set; }

        /// <summary>
        /// Reads the saved settings, so a dialog cancelled before shows them again.
        /// </summary>
        public void DialogLoaded()
        {
            this.PressureUnit = SettingsReader.GetSavedPressureUnitOrDefault();
            this.TherapyLogDirectory = SettingsReader.GetSavedTherapyLogDirectoryOrDefault();
            this.IsPurgingEnabled = SettingsReader.GetSavedPurgingEnabledValueOrDefault();
        }

        /// <summary>
        /// Stores and saves the settings, then sends the chosen unit to the views that listen for
        /// the change-pressure-unit command.
        /// </summary>
        public override void OnDialogOk()
        {
            Properties.Settings.Default.PressureUnit = this.PressureUnit.ToString();
            Properties.Settings.Default.TherapyLogDirectory = this.TherapyLogDirectory;
            Properties.Settings.Default.IsPurgingEnabled = this.IsPurgingEnabled;
            Properties.Settings.Default.Save();
            this.changePressureUnitCommand.Execute(this.PressureUnit);
        }

        /// <summary>
        /// Takes the folder the user chose; a cancelled browse leaves the folder as it is.
        /// </summary>
        public bool OnPerform(BrowseFolderCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            if (commandPerformSuccess)
            {
                this.TherapyLogDirectory = commandData.LogPath;
            }
            return commandPerformSuccess;
        }

        public object Clone()
        {
            return new SettingsViewModel(this.commandHandler, this.BrowseFolderCommand, this.changePressureUnitCommand);
        }

        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
            if (isDisposing)
            {
                this.commandHandler.RemoveRegistrar(this);
            }
        }
    }
}
