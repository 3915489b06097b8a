/*
 * Maps the application's command, view model, dialog and state machine interfaces to their
 * implementations in a Unity container. Registrations without a lifetime manager are transient, so
 * each resolve builds a new instance. Those with ContainerControlledLifetimeManager yield one
 * instance per container, and that instance is shared by every consumer, such as view models
 * resolving the command handler, data context or selection handler. Resolution is lazy, so
 * registration order does not matter, except for the final eager resolve, which must come after
 * every registration it depends on.
 */
namespace ThopEasyPlus
{
	using Meltenex.Infrastructure.Commanding;
	using Meltenex.Infrastructure.DataContext;
	using Meltenex.Infrastructure.Selection;
	using Meltenex.Infrastructure.UserNotification;
	using Unity;
	using Unity.Extension;
	using Unity.Lifetime;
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

	/// <summary>
	/// Defines an unity container extension.
	/// </summary>
	public class ThopEasyContainerExtension : UnityContainerExtension
	{
		/// <summary>
		/// Initializes the unity container.
		/// </summary>
		protected override void Initialize()
		{
			// Document commands
			this.Container.RegisterType<INewDocumentCommand, NewDocumentCommand>();
			// Each mapping here is transient, so every resolve of a document command creates a
			// fresh object.
			this.Container.RegisterType<ICreateTherapyLogFilesCommand, CreateTherapyLogFilesCommand>();
			this.Container.RegisterType<IOpenDocumentCommand, OpenDocumentCommand>();
			this.Container.RegisterType<IBrowseFolderCommand, BrowseFolderCommand>();
			this.Container.RegisterType<ISaveAsDocumentCommand, SaveAsDocumentCommand>();
			this.Container.RegisterType<ISaveDocumentCommand, SaveDocumentCommand>();
			this.Container.RegisterType<IReadTherapyLogDataCommand, ReadTherapyLogDataCommand>();
			this.Container.RegisterType<IReadInfoDataCommand, ReadInfoDataCommand>();

			// Main window commands
			this.Container.RegisterType<IMainWindowClosingCommand, MainWindowClosingCommand>();
			this.Container.RegisterType<IMainWindowLoadedCommand, MainWindowLoadedCommand>();
			this.Container.RegisterType<IMainWindowExitCommand, MainWindowExitCommand>();

			// Export commands
			this.Container.RegisterType<IExportTherapyToCsvCommand, ExportTherapyToCsvCommand>();
			this.Container.RegisterType<IExportDataToCsvCommand, ExportDataToCsvCommand>();
			this.Container.RegisterType<IExportToExcelCommand, ExportToExcelCommand>();
			this.Container.RegisterType<IExportDataGenerator, ExportDataGenerator>();
			this.Container.RegisterType<IExportViewsToPdfCommand, ExportViewsToPdfCommand>();
			this.Container.RegisterType<IExportViewsToJpgCommand, ExportViewsToJpgCommand>();

			// Tumbler commands
			this.Container.RegisterType<IZoomXTool, ZoomXTool>();
			this.Container.RegisterType<IZoomYTool, ZoomYTool>();
			this.Container.RegisterType<IZoomOutCommand, ZoomOutCommand>();
			this.Container.RegisterType<ICenterTrackingLineCommand, CenterTrackingLineCommand>();
			this.Container.RegisterType<IResetZoomCommand, ResetZoomCommand>();
			this.Container.RegisterType<IScrollTool, ScrollTool>();

			// Layout commands
			this.Container.RegisterType<IResetLayoutCommand, ResetLayoutCommand>();

			// Communication
			this.Container.RegisterType<IShowDialogRegistrar, ShowDialog>();
			// ShowDialog is mapped under two interfaces. Its concrete type is also registered with
			// a container-controlled lifetime further down.
			this.Container.RegisterType<IShowDialog, ShowDialog>();
			this.Container.RegisterType<IShowFileDialogRegistrar, ShowFileDialogHelper>();
			// ShowFileDialogHelper likewise serves two interfaces, and its concrete type also gets
			// a singleton registration below.
			this.Container.RegisterType<IShowFileDialog, ShowFileDialogHelper>();

			// View models
			this.Container.RegisterType<IWindowMessageReceivedCommand, WindowMessageReceivedCommand>();
			this.Container.RegisterType<ICreateDemoDataCommand, CreateDemoDataCommand>();
			this.Container.RegisterType<ICreateDemoDataViewModel, CreateDemoDataViewModel>();
			this.Container.RegisterType<ISettingsCommand, SettingsCommand>();
			this.Container.RegisterType<ISettingsViewModel, SettingsViewModel>();
			this.Container.RegisterType<IReadInfoDataViewModel, ReadInfoDataViewModel>();
			this.Container.RegisterType<IShowVersionCommand, ShowVersionCommand>();
			this.Container.RegisterType<IShowVersionViewModel, ShowVersionViewModel>();
			this.Container.RegisterType<IProgressDialogViewModel, ProgressDialogViewModel>();
			this.Container.RegisterType<IShowHelpCommand, ShowHelpCommand>();
			this.Container.RegisterType<IChangePressureUnitCommand, ChangePressureUnitCommand>();
			this.Container.RegisterType<IGenerateSupportInfoCommand, GenerateSupportInfoCommand>();

			// State machines
			this.Container.RegisterType<IReadTherapyLogDataStateMachine, ReadTherapyLogDataStateMachine>();
			this.Container.RegisterType<IReadInfoDataStateMachine, ReadInfoDataStateMachine>();

			// Communication
			this.Container.RegisterType<ICommandHandler, CommandHandler>(new ContainerControlledLifetimeManager());
			// One DataContext instance is held by the container, so every view model that resolves
			// IDataContext works on the same data.
			this.Container.RegisterType<IDataContext, DataContext>(new ContainerControlledLifetimeManager());
			this.Container.RegisterType<ISelectionHandler, SelectionHandler>(new ContainerControlledLifetimeManager());
			this.Container.RegisterType<IUserNotification, UserNotification>(new ContainerControlledLifetimeManager());
			this.Container.RegisterType<ITherapyLogFileHandler, TherapyLogFileHandler>(new ContainerControlledLifetimeManager());
			// These register the concrete dialog types themselves with a singleton lifetime,
			// separately from the interface mappings above.
			this.Container.RegisterType<ShowDialog>(new ContainerControlledLifetimeManager());
			this.Container.RegisterType<ShowFileDialogHelper>(new ContainerControlledLifetimeManager());
			this.Container.RegisterType<IMutexCommandManager, MutexCommandManager>(new ContainerControlledLifetimeManager());

			// Resolving here creates the singleton file handler during initialization instead of
			// on first use. The result is discarded because the container keeps the instance.
			this.Container.Resolve<ITherapyLogFileHandler>();
		}
	}
}
