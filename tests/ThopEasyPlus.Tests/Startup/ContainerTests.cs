/*
 * Checks the registrations made by ThopEasyContainerExtension. Each test builds its own container
 * and locator, so resolved instances carry over neither between tests nor into
 * ServiceLocator.Current. The first test resolves one list of commands and checks that they all
 * hold the locator's command handler; for a second list it only checks registration. The second
 * test checks that the dialog interfaces resolve to the objects their registrar interfaces reach.
 */
using CommonServiceLocator;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.Communication;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.Development;
using ThopEasyPlus.Export;
using ThopEasyPlus.GraphView;
using ThopEasyPlus.Help;
using ThopEasyPlus.MainWindow;
using ThopEasyPlus.Pane;
using ThopEasyPlus.Settings;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using Unity;
using Xunit;

namespace ThopEasyPlus.Tests.Startup
{
    [Collection(ApplicationStateCollection.Name)]
    public class ContainerTests
    {
        /// <summary>
        /// The container and locator as App.OnStartup builds them; not made ServiceLocator.Current,
        /// which other tests set.
        /// </summary>
        private static IServiceLocator StartContainer()
        {
            var container = new UnityContainer();
            container.AddExtension(new ThopEasyContainerExtension());
            return new UnityServiceLocator(container);
        }

        [Fact]
        public void TheCommandsOfTheMainWindowAreRegistered_ThoseMonoLoadsResolveSharingOneCommandHandler()
        {
            var locator = StartContainer();
            // Unity resolves IUnityContainer to the container itself, which the second loop uses
            // for IsRegistered.
            var container = locator.GetInstance<IUnityContainer>();
            // Resolved once here; each command below must hold this very instance.
            var commandHandler = locator.GetInstance<ICommandHandler>();

            // Those whose constructors name no WPF type, which Mono cannot load.
            var commandTypes = new[]
            {
                typeof(INewDocumentCommand), typeof(ISaveDocumentCommand), typeof(ISaveAsDocumentCommand),
                typeof(IMainWindowClosingCommand), typeof(IMainWindowExitCommand), typeof(ICreateTherapyLogFilesCommand),
                typeof(IExportViewsToPdfCommand), typeof(IExportViewsToJpgCommand), typeof(IZoomXTool), typeof(IZoomYTool),
                typeof(IScrollTool), typeof(IZoomOutCommand), typeof(IResetZoomCommand), typeof(ICenterTrackingLineCommand),
                typeof(IResetLayoutCommand), typeof(ISettingsCommand), typeof(IWindowMessageReceivedCommand),
            };
            foreach (var commandType in commandTypes)
            {
                // dynamic reads CommandHandler from the resolved object whatever its concrete
                // type, since the lookup goes by interface Type.
                dynamic command = locator.GetInstance(commandType);
                Assert.Same(commandHandler, (ICommandHandler)command.CommandHandler);
            }

            // The rest that MainWindowViewModel's constructor asks the locator for.
            var registeredOnlyTypes = new[]
            {
                typeof(IOpenDocumentCommand), typeof(IReadTherapyLogDataCommand), typeof(IReadInfoDataCommand),
                typeof(IMainWindowLoadedCommand), typeof(IExportTherapyToCsvCommand), typeof(IExportDataToCsvCommand),
                typeof(IExportToExcelCommand), typeof(ICreateDemoDataCommand), typeof(IShowVersionCommand),
                typeof(IShowHelpCommand), typeof(IGenerateSupportInfoCommand),
            };
            foreach (var commandType in registeredOnlyTypes)
            {
                // The type name is the failure message, so a failure names the command that is
                // missing.
                Assert.True(container.IsRegistered(commandType), commandType.Name);
            }
        }

        [Fact]
        public void ADialogAskedForThroughTheLocatorReachesTheHandlerTheMainWindowRegisters()
        {
            var locator = StartContainer();
            // The file dialog is answered by this handler instead of a window.
            locator.GetInstance<IShowFileDialogRegistrar>().PerformShowFileDialog += notification => true;

            // IShowFileDialog returns the handler's answer, so it reaches the same object the
            // registrar interface subscribed to.
            Assert.True(locator.GetInstance<IShowFileDialog>().ShowFileDialog(new NotificationFileDialog()));
            // Two separate lookups give one object, so IShowDialog and its registrar share a
            // single instance.
            Assert.Same(locator.GetInstance<IShowDialogRegistrar>(), locator.GetInstance<IShowDialog>());
        }
    }
}
