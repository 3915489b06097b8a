/*
 * Backs the main window: it owns the therapy, graph and event child view models and exposes the
 * application commands resolved from the service locator. It registers itself with the command
 * handler and the data context so that command and data hooks run here. Window geometry is read
 * from user settings at construction and written back when the closing command runs. The docking
 * layout lives in a config file, which is created from an embedded default when missing, loaded by
 * the loaded command, saved on a successful close and reset from the embedded default. After new,
 * open, save-as and load, the title and the recent-files list are updated, and dialog requests
 * from other components are passed to the view through two interaction requests.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using log4net;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.DataContext;
using Meltenex.Infrastructure.InteractionRequest;
using Meltenex.Infrastructure.UserNotification;
using Meltenex.Infrastructure.WpfHelpers;
using CommonServiceLocator;
using System.Windows.Controls.Ribbon;
using ThopEasyPlusRes;
using ThopEasyPlus.Communication;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.Development;
using ThopEasyPlus.EventView;
using ThopEasyPlus.Export;
using ThopEasyPlus.GraphView;
using ThopEasyPlus.Help;
using ThopEasyPlus.Pane;
using ThopEasyPlus.Settings;
using ThopEasyPlus.TherapyView;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using ThopEasyPlus.Utilities;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout.Serialization;

namespace ThopEasyPlus.MainWindow
{
    /// <summary>
    /// Each registrar interface is a hook that the command handler or data context can call once
    /// the constructor has registered this instance. The MainWindowLoaded command has can, pre,
    /// perform and post hooks here.
    /// </summary>
    public class MainWindowViewModel : ViewModelBaseDisposable,
            ICommandPostPerformRegistrar<NewDocumentCommandData>,
            ICommandPostPerformRegistrar<OpenDocumentCommandData>,
            ICommandPostPerformRegistrar<SaveAsDocumentCommandData>,
            ICommandPostPerformRegistrar<MainWindowLoadedCommandData>,
            ICommandPerformRegistrar<MainWindowClosingCommandData>,
            ICommandPerformRegistrar<ResetLayoutCommandData>,
            ICommandPerformRegistrar<CreateTherapyLogFilesCommandData>,
            ICommandCanPerformRegistrar<MainWindowLoadedCommandData>,
            ICommandPrePerformRegistrar<MainWindowLoadedCommandData>,
            ICommandPerformRegistrar<MainWindowLoadedCommandData>,
            IDataAddedRegistrar<ITherapyData>
    {
        /// <summary>
        /// Raised by OnPerformShowDialog and ShowFileDialogRegistrarOnPerformShowFileDialog. The
        /// view reaches them through the public IInteractionRequest properties below.
        /// </summary>
        private readonly InteractionRequest<NotificationShowDialog> interactionRequestShowDialog;
        private readonly InteractionRequest<NotificationFileDialog> interactionRequestFileDialog;
        private readonly IUserNotification userNotification;
        private string title;
        private bool isFluidVisible;
        /// <summary>
        /// Taken from the data context in OnPrePerform for the loaded command. OnPostPerform of the
        /// same command titles the window from it and leaves the title alone while it is null.
        /// </summary>
        private string filepath;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowViewModel" /> class.
        /// </summary>
        public MainWindowViewModel()
        {
            TherapyViewModel = new TherapyViewModel();
            GraphViewModel = new GraphViewModel();
            EventViewModel = new EventViewModel();

            interactionRequestShowDialog = new InteractionRequest<NotificationShowDialog>();
            interactionRequestFileDialog = new InteractionRequest<NotificationFileDialog>();

            // Fallback geometry. It stays in design mode; otherwise the saved settings read below
            // replace it.
            Top = 0;
            Left = 0;
            Height = 800;
            Width = 1165;
            title = string.Empty;
            WindowState = WindowState.Normal;
            IsFluidVisible = true;

            // The designer gets no services: commands, DataContext and userNotification stay null
            // there and nothing is registered.
            if (!IsInDesignMode)
            {
                NewDocumentCommand = ServiceLocator.Current.GetInstance<INewDocumentCommand>();
                OpenDocumentCommand = ServiceLocator.Current.GetInstance<IOpenDocumentCommand>();
                SaveDocumentCommand = ServiceLocator.Current.GetInstance<ISaveDocumentCommand>();
                SaveAsDocumentCommand = ServiceLocator.Current.GetInstance<ISaveAsDocumentCommand>();
                ReadTherapyLogDataCommand = ServiceLocator.Current.GetInstance<IReadTherapyLogDataCommand>();
                ReadInfoDataCommand = ServiceLocator.Current.GetInstance<IReadInfoDataCommand>();
                MainWindowLoadedCommand = ServiceLocator.Current.GetInstance<IMainWindowLoadedCommand>();
                MainWindowClosingCommand = ServiceLocator.Current.GetInstance<IMainWindowClosingCommand>();
                MainWindowExitCommand = ServiceLocator.Current.GetInstance<IMainWindowExitCommand>();
                ExportTherapyToCsvCommand = ServiceLocator.Current.GetInstance<IExportTherapyToCsvCommand>();
                ExportDataToCsvCommand = ServiceLocator.Current.GetInstance<IExportDataToCsvCommand>();
                ExportToExcelCommand = ServiceLocator.Current.GetInstance<IExportToExcelCommand>();
                ExportViewsToPdfCommand = ServiceLocator.Current.GetInstance<IExportViewsToPdfCommand>();
                ExportViewsToJpgCommand = ServiceLocator.Current.GetInstance<IExportViewsToJpgCommand>();
                ZoomXTool = ServiceLocator.Current.GetInstance<IZoomXTool>();
                ZoomYTool = ServiceLocator.Current.GetInstance<IZoomYTool>();
                ZoomOutCommand = ServiceLocator.Current.GetInstance<IZoomOutCommand>();
                CenterTrackingLineCommand = ServiceLocator.Current.GetInstance<ICenterTrackingLineCommand>();
                ResetZoomCommand = ServiceLocator.Current.GetInstance<IResetZoomCommand>();
                ScrollTool = ServiceLocator.Current.GetInstance<IScrollTool>();
                ResetLayoutCommand = ServiceLocator.Current.GetInstance<IResetLayoutCommand>();
                CreateDemoDataCommand = ServiceLocator.Current.GetInstance<ICreateDemoDataCommand>();
                SettingsCommand = ServiceLocator.Current.GetInstance<ISettingsCommand>();
                ShowVersionCommand = ServiceLocator.Current.GetInstance<IShowVersionCommand>();
                ShowHelpCommand = ServiceLocator.Current.GetInstance<IShowHelpCommand>();
                CreateTherapyLogFilesCommand = ServiceLocator.Current.GetInstance<ICreateTherapyLogFilesCommand>();
                GenerateSupportInfoCommand = ServiceLocator.Current.GetInstance<IGenerateSupportInfoCommand>();

                // The only command built here rather than resolved. It is wired to the ribbon
                // wheel filter OnPreviewMouseWheel.
                PreviewMouseWheelCommand =
                    new RelayCommand<MouseWheelEventArgs>(OnPreviewMouseWheel);

                // Registers this instance so the command handler can call the On... hook methods;
                // Dispose removes the same registration.
                ServiceLocator.Current.GetInstance<ICommandHandler>().AddRegistrar(this);

                var dialogRegistrar = ServiceLocator.Current.GetInstance<IShowDialogRegistrar>();
                // Other components ask for dialogs through these registrar events, and the
                // handlers below turn each request into an interaction request for the view.
                dialogRegistrar.PerformShowDialog += OnPerformShowDialog;

                var fileDialogRegistrar = ServiceLocator.Current.GetInstance<IShowFileDialogRegistrar>();
                fileDialogRegistrar.PerformShowFileDialog += ShowFileDialogRegistrarOnPerformShowFileDialog;

                DataContext = ServiceLocator.Current.GetInstance<IDataContext>();
                // This registration makes OnDataAdded run for therapy data added to the shared
                // data context.
                DataContext.AddRegistrar(this);

                userNotification = ServiceLocator.Current.GetInstance<IUserNotification>();

                // Geometry saved by the last close in normal state overrides the defaults above.
                Top = global::ThopEasyPlus.Properties.Settings.Default.MainWindowTop;
                Left = global::ThopEasyPlus.Properties.Settings.Default.MainWindowLeft;
                Height = global::ThopEasyPlus.Properties.Settings.Default.MainWindowHeight;
                Width = global::ThopEasyPlus.Properties.Settings.Default.MainWindowWidth;
                title = string.Empty;

                // Only the maximised state is restored; otherwise WindowState stays Normal.
                if (global::ThopEasyPlus.Properties.Settings.Default.MainWindowMaximised)
                {
                    WindowState = WindowState.Maximized;
                }
            }

            // Tool panes are listed with the event view first, then the therapy view. There is a
            // single graph view, wrapped read-only so the collection cannot be changed from
            // outside.
            Tools = new ToolViewModel[] { EventViewModel, TherapyViewModel };
            GraphViewModels = new ReadOnlyObservableCollection<GraphViewModel>(
                new ObservableCollection<GraphViewModel> { GraphViewModel });

            MostRecentFiles = new RecentlyUsedFilesObservableCollection();
        }

        /// <summary>
        /// One logger for the class, named after the declaring type found by reflection.
        /// </summary>
        static protected readonly ILog Log = log4net.LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Top
        /// </summary>
        public int Top { get; set; }

        /// <summary>
        /// Left
        /// </summary>
        public int Left { get; set; }

        /// <summary>
        /// Height
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Gets the logo.
        /// </summary>
        public BitmapSource Logo
        {
            get
            {
                // Converts the embedded PNG resource on every read, so each access gets a new
                // BitmapSource. The as-cast yields null if the converter returns another type.
                var bitmapToBitmapImageConverter = new BitmapToBitmapSourceConverter();
                var value = bitmapToBitmapImageConverter.Convert(
                    MainWindowRes.ThopEasyPlusPng, typeof(BitmapSource), null, null) as BitmapSource;

                return value;
            }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get {
                return title;
            }

            set
            {
                // Raises the notification only on an actual change, so assigning the same title
                // twice updates bindings once.
                if (value != title)
                {
                    title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        /// <summary>
        /// IsInDevelopmentMode
        /// </summary>
        public bool IsInDevelopmentMode
        {
            // Reads the running mode from the data context on each access, with no change
            // notification.
            get { return DataContext.ApplicationRunningMode == ApplicationRunningMode.DevelopmentMode; }
        }

        /// <summary>
        /// IsFluidVisible
        /// </summary>
        public bool IsFluidVisible
        {
            get
            {
                return isFluidVisible;
            }
            set
            {
                // Unlike Title, notification is raised even when the value is unchanged.
                isFluidVisible = value;
                RaisePropertyChanged(() => IsFluidVisible);
            }
        }

        /// <summary>
        /// FlowUiBackgroundColor
        /// </summary>
        public SolidColorBrush FlowUiBackgroundColor
        {
            get
            {
                // Each of the three background brushes is built fresh from a packed colour
                // constant on every read.
                var color = Util.Uint32ToColor(Constants.FlowGridColor);
                return new SolidColorBrush(color);
            }
        }

        /// <summary>
        /// PressureUiBackgroundColor
        /// </summary>
        public SolidColorBrush PressureUiBackgroundColor
        {
            get
            {
                var color = Util.Uint32ToColor(Constants.PressureGridColor);
                return new SolidColorBrush(color);
            }
        }

        /// <summary>
        /// FluidUiBackgroundColor
        /// </summary>
        public SolidColorBrush FluidUiBackgroundColor
        {
            get
            {
                var color = Util.Uint32ToColor(Constants.FluidGridColor);
                return new SolidColorBrush(color);
            }
        }

        /// <summary>
        /// Main window state
        /// </summary>
        public WindowState WindowState { get; set; }

        /// <summary>
        /// Gets all currently opened tools.
        /// </summary>
        public IEnumerable<ToolViewModel> Tools { get; private set; }

        /// <summary>
        /// Gets the opened graph views
        /// </summary>
        public ReadOnlyObservableCollection<GraphViewModel> GraphViewModels { get; private set; }

        /// <summary>
        /// Gets new document command
        /// </summary>
        public INewDocumentCommand NewDocumentCommand { get; private set; }

        /// <summary>
        /// This can be either an app start or any action manually from the user
        /// </summary>
        public IOpenDocumentCommand OpenDocumentCommand { get; private set; }

        /// <summary>
        /// SaveDocumentCommand
        /// </summary>
        public ISaveDocumentCommand SaveDocumentCommand { get; private set; }

        /// <summary>
        /// Settings command
        /// </summary>
        public ISettingsCommand SettingsCommand { get; private set; }

        /// <summary>
        /// Show version command
        /// </summary>
        public IShowVersionCommand ShowVersionCommand { get; private set; }

        /// <summary>
        /// Show help command
        /// </summary>
        public IShowHelpCommand ShowHelpCommand { get; private set; }

        /// <summary>
        /// SaveAsDocumentCommand
        /// </summary>
        public ISaveAsDocumentCommand SaveAsDocumentCommand { get; private set; }

        /// <summary>
        /// Gets read therapy log data command
        /// </summary>
        public IReadTherapyLogDataCommand ReadTherapyLogDataCommand { get; private set; }

        /// <summary>
        /// Gets read info data command
        /// </summary>
        public IReadInfoDataCommand ReadInfoDataCommand { get; private set; }

        /// <summary>
        /// MainWindowLoadedCommand
        /// </summary>
        public IMainWindowLoadedCommand MainWindowLoadedCommand { get; private set; }

        /// <summary>
        /// MainWindowClosingCommand
        /// </summary>
        public IMainWindowClosingCommand MainWindowClosingCommand { get; private set; }

        /// <summary>
        /// MainWindowExitCommand
        /// </summary>
        public IMainWindowExitCommand MainWindowExitCommand { get; private set; }

        /// <summary>
        /// ICreateDemoDataCommand
        /// </summary>
        public ICreateDemoDataCommand CreateDemoDataCommand { get; private set; }

        /// <summary>
        /// Gets export to Excel command
        /// </summary>
        public IExportToExcelCommand ExportToExcelCommand { get; private set; }

        /// <summary>
        /// Gets export therapy to CSV command
        /// </summary>
        public IExportTherapyToCsvCommand ExportTherapyToCsvCommand { get; private set; }

        /// <summary>
        /// Gets exportdata to CSV command
        /// </summary>
        public IExportDataToCsvCommand ExportDataToCsvCommand { get; private set; }

        /// <summary>
        /// Gets zoom X tool
        /// </summary>
        public IZoomXTool ZoomXTool { get; private set; }

        /// <summary>
        /// Gets zoom Y tool
        /// </summary>
        public IZoomYTool ZoomYTool { get; private set; }

        /// <summary>
        /// Gets zoom Out command
        /// </summary>
        public IZoomOutCommand ZoomOutCommand { get; private set; }

        /// <summary>
        /// Gets center tracking line command
        /// </summary>
        public ICenterTrackingLineCommand CenterTrackingLineCommand { get; private set; }

        /// <summary>
        /// Gets reset zoom command
        /// </summary>
        public IResetZoomCommand ResetZoomCommand { get; private set; }

        /// <summary>
        /// Gets export views to PDF command
        /// </summary>
        public IExportViewsToPdfCommand ExportViewsToPdfCommand { get; private set; }

        /// <summary>
        /// Gets export views to JPG command
        /// </summary>
        public IExportViewsToJpgCommand ExportViewsToJpgCommand { get; private set; }

        /// <summary>
        /// Gets the Scroll Tool
        /// </summary>
        public IScrollTool ScrollTool { get; private set; }

        /// <summary>
        /// Gets the reset layout command
        /// </summary>
        public IResetLayoutCommand ResetLayoutCommand { get; private set; }

        /// <summary>
        /// PreviewMouseWheelCommand
        /// </summary>
        public RelayCommand<MouseWheelEventArgs> PreviewMouseWheelCommand { get; private set; }

        /// <summary>
        /// Gets the inteactionrequest of the dialog view
        /// </summary>
        public IInteractionRequest InteractionRequestShowDialog
        {
            get { return interactionRequestShowDialog; }
        }

        /// <summary>
        /// Gets the inteactionrequest of the file dialog.
        /// </summary>
        public IInteractionRequest InteractionRequestFileDialog
        {
            get { return interactionRequestFileDialog; }
        }

        /// <summary>
        /// Gets the create therapy log file command.
        /// </summary>
        public ICreateTherapyLogFilesCommand CreateTherapyLogFilesCommand { get; private set; }

        /// <summary>
        /// Gets the create support info command
        /// </summary>
        public IGenerateSupportInfoCommand GenerateSupportInfoCommand { get; private set; }

        /// <summary>
        /// Gets the therapy view model
        /// </summary>
        public TherapyViewModel TherapyViewModel { get; private set; }

        /// <summary>
        /// Gets the graph view model
        /// </summary>
        public GraphViewModel GraphViewModel { get; private set; }

        /// <summary>
        /// Gets the event view model
        /// </summary>
        public EventViewModel EventViewModel { get; private set; }

        /// <summary>
        /// Set the docking manager prior to calling OnPerform
        /// </summary>
        public DockingManager DockingManager { private get; set; }

        /// <summary>
        /// Most recently used files 
        /// </summary>
        public RecentlyUsedFilesObservableCollection MostRecentFiles { get; set; }

        /// <summary>
        /// Gets the data context
        /// </summary>
        public IDataContext DataContext { get; private set; }

        /// <summary>
        /// Before loading, makes sure a layout file exists, creating it from the embedded default
        /// if needed. The command may proceed only when the file is present afterwards, so a failed
        /// creation, which is reported to the user and swallowed, makes this return false.
        /// </summary>
        public bool OnCanPerform(MainWindowLoadedCommandData commandData, object commandParameter)
        {
            CreateLayoutConfigFile();
            return File.Exists(ApplicationPaths.LayoutConfigFile);
        }

        public bool OnPrePerform(MainWindowLoadedCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // Keeps the data context's initial path for OnPostPerform of the same command, which
            // sets the title from it.
            filepath = DataContext.InitialFilePath;
            return true;
        }

        public bool OnPerform(MainWindowLoadedCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // Without a docking manager nothing is restored, but the hook still reports success.
            if (DockingManager != null)
            {
                var serializer = new XmlLayoutSerializer(DockingManager);
                // The empty callback accepts each deserialized layout element without changing it.
                serializer.LayoutSerializationCallback += (s, e) => { };

                var filePath = ApplicationPaths.LayoutConfigFile;
                if (File.Exists(filePath))
                {
                    serializer.Deserialize(filePath);
                }
            }

            return true;
        }

        public bool OnPerform(CreateTherapyLogFilesCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // Retargets the shared open command at the folder that holds the newly created log
            // file, as a log file type, and then runs it with the therapy log directory as
            // parameter. For example, a created file C:\Logs\x.log gives FilePath C:\Logs. This
            // overwrites whatever FilePath and FileType the open command held before.
            OpenDocumentCommand.CommandData.FilePath = Path.GetDirectoryName(commandData.FilePath);
            OpenDocumentCommand.CommandData.FileType = FileType.Log;
            OpenDocumentCommand.Execute(ApplicationPaths.TherapyLogDirectory);

            return true;
        }

        public bool OnPerform(MainWindowClosingCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // Stays false unless the layout is written, so a missing docking manager or a failed
            // closing command yields false even though the settings were saved.
            var result = false;

            // When maximised, only the flag is saved. The stored bounds keep the values from the
            // last close in normal state.
            if (WindowState == WindowState.Maximized)
            {
                global::ThopEasyPlus.Properties.Settings.Default.MainWindowMaximised = true;
            }
            else
            {
                global::ThopEasyPlus.Properties.Settings.Default.MainWindowTop = Top;
                global::ThopEasyPlus.Properties.Settings.Default.MainWindowLeft = Left;
                global::ThopEasyPlus.Properties.Settings.Default.MainWindowHeight = Height;
                global::ThopEasyPlus.Properties.Settings.Default.MainWindowWidth = Width;
                global::ThopEasyPlus.Properties.Settings.Default.MainWindowMaximised = false;
            }

            // Settings are persisted on every close, before the layout save and independent of it.
            global::ThopEasyPlus.Properties.Settings.Default.Save();

            if (DockingManager != null)
            {
                // The layout is written only when the closing command itself succeeded.
                if (commandPerformSuccess)
                {
                    var xmlFilePath = ApplicationPaths.LayoutConfigFile;
                    var serializer = new XmlLayoutSerializer(DockingManager);
                    serializer.Serialize(xmlFilePath);

                    result = true;
                }
            }

            return result;
        }

        public bool OnPerform(ResetLayoutCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // Passes the command's own success through; on failure the layout is left untouched.
            var result = commandPerformSuccess;
            if (result)
            {
                // Loads the embedded default layout straight into the docking manager without
                // writing the config file. The file changes only when a later successful close
                // serializes the layout.
                var serializer = new XmlLayoutSerializer(DockingManager);
                serializer.LayoutSerializationCallback += (s, e) => { };

                // The using declaration disposes the resource stream at the end of this block.
                using var stream = Util.GetEmbeddedFile(Assembly.GetExecutingAssembly(), "ThopEasy.Default.Layout.xml");
                serializer.Deserialize(stream);
            }

            return result;
        }

        public void OnPostPerform(NewDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // A new document is titled from the resource name with its extension stripped, whether
            // or not the command succeeded.
            var name = Path.GetFileNameWithoutExtension(MainWindowRes.NewDocumentName);

            Title = name + " - " + MainWindowRes.ApplicationName;
        }

        public void OnPostPerform(OpenDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // The path enters the recent list whenever one was set, even when opening failed,
            // while the title changes only on success. For example, C:\Data\patient.thpx gives the
            // title "patient - " followed by the application name.
            if (!string.IsNullOrEmpty(commandData.FilePath))
            {
                var file = new RecentlyUsedFile(commandData.FilePath, DateTime.Now);
                MostRecentFiles.Insert(0, file);
            }

            if (commandPerformSuccess)
            {
                var name = Path.GetFileNameWithoutExtension(commandData.FilePath);

                Title = name + " - " + MainWindowRes.ApplicationName;
            }
        }

        public void OnPostPerform(MainWindowLoadedCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // GetFileNameWithoutExtension returns null for a null path, so computing the name
            // before the null check is harmless. With no initial path, the title keeps its current
            // value.
            var name = Path.GetFileNameWithoutExtension(filepath);

            if (null != filepath)
            {
                Title = name + " - " + MainWindowRes.ApplicationName;
            }
        }

        public void OnPostPerform(SaveAsDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // Unlike opening, only saves of the Thpx file type enter the recent list; saves as
            // other types do not.
            if (!string.IsNullOrEmpty(commandData.FilePath) && FileType.Thpx == commandData.FileType)
            {
                var file = new RecentlyUsedFile(commandData.FilePath, DateTime.Now);
                MostRecentFiles.Insert(0, file);
            }

            if (commandPerformSuccess)
            {
                var name = Path.GetFileNameWithoutExtension(commandData.FilePath);

                Title = name + " - " + MainWindowRes.ApplicationName;
            }
        }

        public void OnDataAdded(ITherapyData data)
        {
            // Each added data set overwrites the flag, so fluid display stays on only while the
            // most recently added data comes from a ThopazPlus pump.
            IsFluidVisible = (PumpType.ThopazPlus == data.TherapyType);
        }

        protected override void Dispose(bool disposing)
        {
            // Undoes the two registrations made in the constructor. In design mode none were made
            // and DataContext is null.
            if (!IsInDesignMode)
            {
                ServiceLocator.Current.GetInstance<ICommandHandler>().RemoveRegistrar(this);
                DataContext.RemoveRegistrar(this);
            }

            base.Dispose(disposing);
        }

        private void OnPreviewMouseWheel(MouseWheelEventArgs eventArgs)
        {
            // Marking the tunnelling preview event handled stops wheel input over a ribbon tab
            // from reaching controls further along its route, including the bubbling MouseWheel
            // handlers.
            var ribbonTab = eventArgs.Source as RibbonTab;
            if (ribbonTab != null && ribbonTab.IsMouseOver)
            {
                eventArgs.Handled = true;
            }
        }

        /// <summary>
        /// CreateLayoutConfigFile
        /// </summary>
        private void CreateLayoutConfigFile()
        {
            var filePath = ApplicationPaths.LayoutConfigFile;

            // Any failure, such as an unwritable directory, is shown to the user and swallowed.
            // The caller learns of it only because the file still does not exist.
            try
            {
                var directory = Path.GetDirectoryName(filePath);
                // GetDirectoryName returns null for a root or null path, and then no directory is
                // created.
                if (directory != null && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                if (!File.Exists(filePath))
                {
                    // The default layout is first applied to the docking manager and then
                    // serialized back out, so the written file reflects the docking manager's
                    // state after the default is loaded.
                    var serializer = new XmlLayoutSerializer(DockingManager);

                    using var stream = Util.GetEmbeddedFile(Assembly.GetExecutingAssembly(), "ThopEasy.Default.Layout.xml");
                    serializer.Deserialize(stream);

                    serializer.Serialize(filePath);
                }
            }
            catch (Exception ex)
            {
                var message = string.Format("{0} {1}", MainWindowRes.CreatingLayoutConfigFileFailedMessage, ex.Message);

                userNotification.NotifyUser(
                    message,
                    MainWindowRes.CreatingLayoutConfigFileFailedCaption,
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }

        private bool? OnPerformShowDialog(IDialogContentViewModelBase viewModel, string dialogTitle, DialogSettings dialogSettings)
        {
            // Packs the caller's view model, title and settings into one notification object so
            // the result can be read back from it after raising.
            var notificationShowDialog = new NotificationShowDialog
                                             {
                                                 Content = viewModel,
                                                 Title = dialogTitle,
                                                 DialogSettings = dialogSettings,
                                             };

            interactionRequestShowDialog.Raise(notificationShowDialog);

            // DialogResult is read as soon as Raise returns, so the caller receives whatever the
            // listener has set by then.
            return notificationShowDialog.DialogResult;
        }

        private bool? ShowFileDialogRegistrarOnPerformShowFileDialog(NotificationFileDialog notificationFileDialog)
        {
            // The caller's notification object is raised as it is and its DialogResult is
            // returned. The outcome therefore reaches the caller both through the return value and
            // through the object it passed in.
            interactionRequestFileDialog.Raise(notificationFileDialog);

            return notificationFileDialog.DialogResult;
        }

    }
}
