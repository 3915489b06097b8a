using System;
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
    public class ContainerTests
    {
        /// <summary>
        /// Builds the container as App.OnStartup does: the locator first, then the registrations.
        /// </summary>
        private static void StartContainer()
        {
            var container = new UnityContainer();
            var unityServiceLocator = new UnityServiceLocator(container);
            ServiceLocator.SetLocatorProvider(() => unityServiceLocator);
            container.AddExtension(new ThopEasyContainerExtension());
        }

        [Fact]
        public void TheCommandsOfTheMainWindowResolve_SharingOneCommandHandler()
        {
            StartContainer();
            var commandHandler = ServiceLocator.Current.GetInstance<ICommandHandler>();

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
                dynamic command = ServiceLocator.Current.GetInstance(commandType);
                Assert.Same(commandHandler, (ICommandHandler)command.CommandHandler);
            }
        }

        [Fact]
        public void ADialogAskedForThroughTheLocatorReachesTheHandlerTheMainWindowRegisters()
        {
            StartContainer();
            ServiceLocator.Current.GetInstance<IShowFileDialogRegistrar>().PerformShowFileDialog += notification => true;

            Assert.True(ServiceLocator.Current.GetInstance<IShowFileDialog>().ShowFileDialog(new NotificationFileDialog()));
            Assert.Same(ServiceLocator.Current.GetInstance<IShowDialogRegistrar>(), ServiceLocator.Current.GetInstance<IShowDialog>());
        }
    }
}
