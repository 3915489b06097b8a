using CommonServiceLocator;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.Export;
using ThopEasyPlus.GraphView;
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
        public void TheCommandsOfTheMainWindowResolve_SharingOneCommandHandler()
        {
            var locator = StartContainer();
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
                dynamic command = locator.GetInstance(commandType);
                Assert.Same(commandHandler, (ICommandHandler)command.CommandHandler);
            }
        }

        [Fact]
        public void ADialogAskedForThroughTheLocatorReachesTheHandlerTheMainWindowRegisters()
        {
            var locator = StartContainer();
            locator.GetInstance<IShowFileDialogRegistrar>().PerformShowFileDialog += notification => true;

            Assert.True(locator.GetInstance<IShowFileDialog>().ShowFileDialog(new NotificationFileDialog()));
            Assert.Same(locator.GetInstance<IShowDialogRegistrar>(), locator.GetInstance<IShowDialog>());
        }
    }
}
