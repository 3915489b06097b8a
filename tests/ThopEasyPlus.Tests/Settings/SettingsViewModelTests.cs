using System;
using System.IO;
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.Settings;
using Xunit;

namespace ThopEasyPlus.Tests.Settings
{
    [Collection(ApplicationStateCollection.Name)]
    public class SettingsViewModelTests
    {
        private class PressureUnitListener : ICommandPerformRegistrar<ChangePressureUnitCommandData>
        {
            public PressureUnit? Received;

            public bool OnPerform(ChangePressureUnitCommandData commandData, object commandParameter, bool commandPerformSuccess)
            {
                this.Received = commandData.PressureUnit;
                return commandPerformSuccess;
            }
        }

        [Fact]
        public void OnDialogOk_StoresTheSettingsAndSendsThePressureUnitOn()
        {
            var settings = Properties.Settings.Default;
            var commandHandler = new CommandHandler();
            var listener = new PressureUnitListener();
            commandHandler.AddRegistrar(listener);
            var viewModel = new SettingsViewModel(commandHandler, null, new ChangePressureUnitCommand(commandHandler));
            string logDirectory = Path.Combine(Path.GetTempPath(), "logs" + Guid.NewGuid());

            viewModel.PressureUnit = PressureUnit.MillimetersOfMercury;
            viewModel.TherapyLogDirectory = logDirectory;
            viewModel.IsPurgingEnabled = !settings.IsPurgingEnabled;
            bool purging = viewModel.IsPurgingEnabled;
            viewModel.OnDialogOk();

            Assert.Equal("MillimetersOfMercury", settings.PressureUnit);
            Assert.Equal(logDirectory, settings.TherapyLogDirectory);
            Assert.Equal(purging, settings.IsPurgingEnabled);
            Assert.Equal(PressureUnit.MillimetersOfMercury, listener.Received);
        }
    }
}
