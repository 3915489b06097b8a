/*
 * Starts the application as a single instance per session. The first process takes a named mutex,
 * sets up log4net logging, the Unity container and service locator, the culture and exception
 * events. It then shows the main window modally inside OnStartup, so startup returns only after
 * that window closes. A second process finds the mutex already held, brings the first process's
 * window to the front and shuts itself down. OnExit releases the mutex only when this process
 * holds it, which is why the second process clears the field. A file path passed on the command
 * line is handed to the main window's view model before the window opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using log4net;
using log4net.Config;
using Meltenex.Infrastructure.WpfHelpers;
using CommonServiceLocator;
using Unity;
using ThopEasyPlus.Help;
using ThopEasyPlus.MainWindow;

namespace ThopEasyPlus
{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public partial class App : Application
  {
    /// <summary>
    /// Win32 ShowWindow command SW_RESTORE, passed to ShowWindowAsync to un-minimize the first
    /// instance's window.
    /// </summary>
    private const int SwRestore = 9;
    // we don't want our application to be started multiple times, so we use a Mutex
    private Mutex mutex;

    /// <summary>
    /// One logger named after App, shared by all members of this class.
    /// </summary>
    protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    protected override void OnStartup(StartupEventArgs e)
    {
      bool isFirstInitialization;
      // Asks to own the named mutex at once; isFirstInitialization is true only when this call
      // created it, so a later process in the same session sees false. The field keeps the mutex
      // referenced so OnExit can release it.
      mutex = new Mutex(true, "6EF567E5-ABAA-4D63-AF62-64BD884EF098", out isFirstInitialization);

      if (isFirstInitialization)
      {
        // base.OnStartup runs only in the first instance, so Startup event handlers never run in a
        // process that is about to shut down.
        base.OnStartup(e);

        #region Logging

        var appLogger = new AppLogger();
        // Logging is configured before any Log call so the messages below reach the configured
        // appenders; the configuration comes from a resource embedded in this assembly.
        appLogger.Configure(Utilities.Util.GetEmbeddedFile(Assembly.GetExecutingAssembly(), "ThopEasy.Log4NetConfig.xml"));

        // A separator line marks where each new run begins in the log.
        Log.Info("###############################################################################");

        var currentWindowsUser = WindowsIdentity.GetCurrent();            // Track which windows user has started the application
        if (currentWindowsUser != null)
        {
          string currentWindowsUserName = currentWindowsUser.Name;
          Log.InfoFormat("Application Started by user: {0}.", currentWindowsUserName);
        }

        Log.InfoFormat("ThopEasy+ Version: {0}", VersionInfoProvider.ApplicationVersion);
        Log.InfoFormat("Software platform: {0}", VersionInfoProvider.PlatformVersion);
        Log.InfoFormat("CurrentUI Language: {0}", VersionInfoProvider.PlatformLanguage);
        #endregion

        #region Initialization

        try
        {
          var container = new UnityContainer();
          var unityServiceLocator = new UnityServiceLocator(container);
          // The locator is set before the main window is built, because MainWindow.WndProc
          // resolves its command handler through ServiceLocator.Current.
          ServiceLocator.SetLocatorProvider(() => unityServiceLocator);
          container.AddExtension(new ThopEasyContainerExtension());
          Log.Debug("Unity containers have been registered.");

          Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentCulture;
          Log.DebugFormat("CurrentCulture: {0}", Thread.CurrentThread.CurrentCulture);
          // The UI culture is set to the same culture as formatting, so resource lookups follow it
          // as well.
          Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
          Log.DebugFormat("CurrentUICulture: {0}", Thread.CurrentThread.CurrentUICulture);

          AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainOnUnhandledException;
          AppDomain.CurrentDomain.FirstChanceException += OnCurrentDomainOnFirstChanceException;

          TaskScheduler.UnobservedTaskException += OnTaskSchedulerOnUnobservedTaskException;

          var mainWindow = new MainWindow.MainWindow();

          //when opening a file from the explorer, open file in TEPlus
          if (e.Args.Length > 0 && e.Args[0] != null)
          {
            // The path is stored only when the window's DataContext is a MainWindowViewModel;
            // otherwise the argument is dropped. It is set before ShowDialog so the value is in
            // place when the window opens.
            var mainWindowViewModel = mainWindow.DataContext as MainWindowViewModel;
            if (mainWindowViewModel != null)
              mainWindowViewModel.DataContext.InitialFilePath = e.Args[0];
          }

          // Blocks until the main window closes; an exception that escapes the window's message
          // loop surfaces here and is caught below.
          mainWindow.ShowDialog();

        }
        catch (Exception ex)
        {
          Log.Fatal(ex);
          var msg = string.Format("Sorry, there was an unhandled exception. Please generate the support files and send them to service.support@vendor.example.\n\n{0}", ex.Message);
          Log.InfoFormat("Message shown to user: {0}", msg);
          MessageBox.Show(msg, "Unhandled Exception", MessageBoxButton.OK, MessageBoxImage.Warning);

          // Rethrows with the original stack after the user has been shown the message, so startup
          // still fails.
          throw;
        }
        #endregion
      }
      else
      {
        // This process never owned the mutex, and ReleaseMutex on an unowned mutex throws, so the
        // null field makes OnExit skip the release.
        mutex = null; // mutex is not required => release to be safe
        BringRunningThopEasyProcessToFront();
        System.Windows.Application.Current.Shutdown();
      }
    }

    protected override void OnExit(ExitEventArgs e)
    {
      if (mutex != null)
        mutex.ReleaseMutex();

      base.OnExit(e);
    }

    #region SetAlreadyRunningInstanceInForeground

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool IsIconic(IntPtr hWnd);

    /// <summary>
    /// Looks up all processes with this executable's process name and expects exactly two: this one
    /// and the running instance. The other one is picked by Id. If its main window is minimized it
    /// is restored first, then brought to the foreground. Any other count is only logged, and any
    /// exception is logged and swallowed so the second process can still shut down.
    /// </summary>
    private void BringRunningThopEasyProcessToFront()
    {
      try
      {
        string processName = Process.GetCurrentProcess().ProcessName;
        var processList = new List<Process>();
        processList.AddRange(Process.GetProcessesByName(processName));
        Process firstInitialization;

        if (processList.Count == 2)
        {
          var secondInitialization = Process.GetCurrentProcess();
          firstInitialization = processList.
            SingleOrDefault(p => p.Id != secondInitialization.Id);

          if (firstInitialization != null)
          {
            IntPtr firstProcessMainWindowHandle = firstInitialization.MainWindowHandle;
            if (IsIconic(firstProcessMainWindowHandle))
            {
              ShowWindowAsync(firstProcessMainWindowHandle, SwRestore);
            }

            SetForegroundWindow(firstProcessMainWindowHandle);
          }
        }
        else
        {
          string msg = string.Format("Unexpected state when starting new TE+ process while one instance is already running: Expected 2 processes with the name {0} but found {1}",
            processName, processList.Count);
          Log.Error(msg);
        }
      }
      catch (Exception ex)
      {
        Log.Error("Failed to bring already running TE+ process to front: " + ex.Message);
      }
    }
    #endregion

    #region ExceptionHandling

    private void OnTaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
    {
    }

    private void OnCurrentDomainOnFirstChanceException(object sender, FirstChanceExceptionEventArgs e)
    {
    }

    private void OnCurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
    }
    #endregion
  }
}
