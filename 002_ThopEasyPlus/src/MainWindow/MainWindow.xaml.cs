/*
 * Code-behind for the main window. Once the window has a Win32 handle, it hooks the message loop.
 * Each ComLib message listed in WndProc is wrapped in a WindowMessageReceivedCommand and run
 * through the command handler from the service locator, while other messages are left to WPF. When
 * loaded, the window hands its DockingManager to its view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ThopEasyPlus.MainWindow;
using CommonServiceLocator;
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow
  {
    public MainWindow()
    {
      InitializeComponent();
    }

    /// <summary>
    /// OnSourceInitialized is the earliest point where the HwndSource exists, so the hook is added
    /// here rather than in the constructor.
    /// </summary>
    protected override void OnSourceInitialized(EventArgs e)
    {
      base.OnSourceInitialized(e);
      var source = PresentationSource.FromVisual(this) as HwndSource;

      if (source != null)
      {
        source.AddHook(WndProc);
      }
    }

    private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      // Marked handled up front for the ComLib cases; the default branch clears it so all other
      // messages reach WPF's own handling.
      handled = true;
      switch (msg)
      {
        case (Int32)ComLibWrapper.ComLibMessages.WM_USER:
        case (Int32)ComLibWrapper.ComLibMessages.WM_RD_INFO_DONE:
        case (Int32)ComLibWrapper.ComLibMessages.WM_RD_LOG_DONE:
        case (Int32)ComLibWrapper.ComLibMessages.WM_PROGRESS:
        case (Int32)ComLibWrapper.ComLibMessages.WM_ERROR:
        case (Int32)ComLibWrapper.ComLibMessages.WM_PURGE_DONE:
        case (Int32)ComLibWrapper.ComLibMessages.WM_INITIALIZATION_DONE:
        case (Int32)ComLibWrapper.ComLibMessages.WM_NO_PUMP_FOUND:
        case (Int32)ComLibWrapper.ComLibMessages.WM_READ_CANCELLED:
        case (Int32)ComLibWrapper.ComLibMessages.WM_NO_PUMP_FILE_FOUND:
        case (Int32)ComLibWrapper.ComLibMessages.WM_NO_PUMP_FILE_FOUND_DONE:
        case (Int32)ComLibWrapper.ComLibMessages.WM_READ_ERROR:
          {
            // Resolved per message, so the locator must already be set, as App.OnStartup does
            // before creating the window.
            var commandHandler = ServiceLocator.Current.GetInstance<ICommandHandler>();
            // A new command is created for each message and disposed after Execute returns.
            using (var windowMessageReceivedCommand = new WindowMessageReceivedCommand(commandHandler))
            {
              windowMessageReceivedCommand.CommandData.ComLibMessage = (ComLibWrapper.ComLibMessages)msg;
              // The message parameters are copied as 32-bit values, WParam unsigned and LParam
              // signed, matching the command data's types.
              windowMessageReceivedCommand.CommandData.WParam = (UInt32)wParam.ToInt32();
              windowMessageReceivedCommand.CommandData.LParam = lParam.ToInt32();
              windowMessageReceivedCommand.Execute(null);
            }
            break;
          }
        default:
          handled = false;
          break;
      }

      // The return value is zero for every message.
      return IntPtr.Zero;
    }

    private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
    {
      var mainWindowViewModel = DataContext as MainWindowViewModel;
      // Only set when DataContext is a MainWindowViewModel; otherwise the view model never gets
      // the manager.
      if (mainWindowViewModel != null)
        mainWindowViewModel.DockingManager = DockingManager;
    }
  }
}
