/*
 * Checks that SettingsViewModel.OnDialogOk writes into Properties.Settings.Default and passes a
 * new pressure unit on through ChangePressureUnitCommand. It also checks how SettingsReader treats
 * a stored pressure unit it cannot read.
 */
using System;
using System.IO;
using CommonServiceLocator;
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.Settings;
using ThopEasyPlus.Tests.DataModel;
using ThopEasyPlus.TherapyView;
using Unity;
using Xunit;

namespace ThopEasyPlus.Tests.Settings
{
    [Collection(ApplicationStateCollection.Name)]
    public class SettingsViewModelTests
    {
        [Fact]
        public void OnDialogOk_StoresTheSettingsAndTheTherapyViewTakesThePressureUnit()
        {
            var settings = Properties.Settings.Default;
            var commandHandler = new CommandHandler();
            var container = new UnityContainer();
            container.RegisterInstance<ICommandHandler>(commandHandler);
            container.RegisterInstance<IDataContext>(new DocumentDataContext());
            // ServiceLocator.Current is pointed at this container before the view models are
            // created. Anything they resolve through it gets this command handler and data
            // context.
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));
            var pressureViewModel = new PressureViewModel();
            // The change command is built on the same handler that the container hands out. The
            // last assertion checks that the pressure view model picks up the unit.
            var viewModel = new SettingsViewModel(commandHandler, null, new ChangePressureUnitCommand(commandHandler));
            string logDirectory = Path.Combine(Path.GetTempPath(), "logs" + Guid.NewGuid());

            viewModel.PressureUnit = PressureUnit.MillimetersOfMercury;
            viewModel.TherapyLogDirectory = logDirectory;
            // The new value is the opposite of the current one, so the check below shows that
            // OnDialogOk stored it and the old value did not simply remain.
            viewModel.IsPurgingEnabled = !settings.IsPurgingEnabled;
            bool purging = viewModel.IsPurgingEnabled;
            viewModel.OnDialogOk();

            Assert.Equal("MillimetersOfMercury", settings.PressureUnit);
            Assert.Equal(logDirectory, settings.TherapyLogDirectory);
            Assert.Equal(purging, settings.IsPurgingEnabled);
            Assert.Equal(PressureUnit.MillimetersOfMercury, pressureViewModel.PressureUnit);
        }

        [Fact]
        public void AnUnreadablePressureUnitIsStoredAsKiloPascal_AndOnlyAUnitChangesIt()
        {
            // A stored string that names no PressureUnit member.
            Properties.Settings.Default.PressureUnit = "mbar";

            // Reading it yields KiloPascal and also writes that name back into the setting.
            Assert.Equal(PressureUnit.KiloPascal, SettingsReader.GetSavedPressureUnitOrDefault());
            Assert.Equal("KiloPascal", Properties.Settings.Default.PressureUnit);

            var command = new ChangePressureUnitCommand(new CommandHandler());
            // Passing the unit's name as a string rather than as a PressureUnit value makes
            // Execute report failure.
            command.Execute("MillimetersOfMercury");
            Assert.False(command.CommandData.ExecuteSuccess);
        }
    }
}
