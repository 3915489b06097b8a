/*
 * Reads device information from the pump through ComLib as a mutually exclusive command.
 * CanPerform allows it only while no other exclusive command is active, and PrePerform claims that
 * slot. Perform sets a wait cursor, sets up ComLib logging and starts the state machine's read. It
 * then returns without waiting for a result. The result arrives later as window messages through
 * OnPerform, which forwards each one to the state machine. A done message fills the view model and
 * shows the info dialog, and a no-pump message shows an error. Either message then releases the
 * slot through ReadDone.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.MainWindow;
using ThopEasyPlusRes;

namespace ThopEasyPlus.Communication
{
  public class ReadInfoDataCommand : CommandBase<ReadInfoDataCommandData>, IReadInfoDataCommand, ICommandPerformRegistrar<WindowMessageReceivedCommandData>
  {
    private readonly IReadInfoDataViewModel readInfoDataViewModel;
    private readonly IShowDialog showDialog;
    private readonly IUserNotification userNotification;
    private readonly IReadInfoDataStateMachine readInfoDataStateMachine;
    private readonly IMutexCommandManager mutexCommandManager;

    public ReadInfoDataCommand(ICommandHandler commandHandler, IReadInfoDataViewModel readInfoDataViewModel, 
                               IShowDialog showDialog,
                               IUserNotification userNotification,
                               IReadInfoDataStateMachine readInfoDataStateMachine,
                               IMutexCommandManager mutexCommandManager) : base(commandHandler)
    {
      // Registering lets the handler call OnPerform when a window-message command is performed.
      // Without it, no read result would ever reach this command.
      commandHandler.AddRegistrar(this);
      this.readInfoDataViewModel = readInfoDataViewModel;
      this.showDialog = showDialog;
      this.userNotification = userNotification;
      this.readInfoDataStateMachine = readInfoDataStateMachine;
      this.mutexCommandManager = mutexCommandManager;
    }

    public override bool CanPerform(object parameter)
    {
      return null == mutexCommandManager.CurrentlyActiveCommand; // only one mutually exclusive command allowed
    }

    public override bool PrePerform(object parameter)
    {
      Log.Info("ReadInfoDataCommand triggered");
      mutexCommandManager.CurrentlyActiveCommand = this; // set this command as the active command
      return true;
    }

    public bool OnPerform(WindowMessageReceivedCommandData commandData, object commandParameter, bool commandPerformSuccess)
    {
      bool success = commandPerformSuccess;
      // Messages are handled only after a successful perform and while this command holds the
      // slot. Otherwise they are skipped and the incoming success flag is returned unchanged.
      if (success && mutexCommandManager.CurrentlyActiveCommand == this)
      {
        Log.InfoFormat("<-\t ReadInfoDataCommand Received message {0}", commandData.ComLibMessage);
        // The state machine gets every message, including the ones the switch ignores, before the
        // UI reacts.
        readInfoDataStateMachine.MessageReceived(commandData.ComLibMessage);
        switch (commandData.ComLibMessage)
        {
          // WM_USER and WM_ERROR leave the wait cursor and the slot in place. Only the two cases
          // below release them.
          case ComLibMessages.WM_USER:
            // purposely ignored
            break;
          case ComLibMessages.WM_ERROR:
            // purposely ignored
            break;
          case ComLibMessages.WM_RD_INFO_DONE:
            // Clears the wait cursor set in Perform before any dialog appears.
            Mouse.OverrideCursor = null;
            ShowReadInfoDialog();
            // Runs after the dialog call returns, whether or not GetInfo succeeded and a dialog
            // was shown.
            ReadDone();
            break;
          case ComLibMessages.WM_NO_PUMP_FOUND:
            Mouse.OverrideCursor = null;
            userNotification.NotifyUser(ReadInfoViewRes.ErrorComLibMessageMessage, ReadInfoViewRes.ErrorReadInfoDataCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            ReadDone();
            break;
          default:
            // Any other message value throws, so each new ComLib message needs its own case here.
            throw new ArgumentOutOfRangeException();
        }
      }
      return success;
    }

    /// <summary>
    /// Disposes the view model and clears the active command, so CanPerform of any exclusive
    /// command returns true again.
    /// </summary>
    private void ReadDone()
    {
      Log.Info("ReadInfoDataCommand resetting mutex command manager");
      readInfoDataViewModel.Dispose();
      mutexCommandManager.CurrentlyActiveCommand = null;
    }

    public override bool Perform(object parameter, bool prePerformSuccess)
    {
      bool success = prePerformSuccess;
      if (success)
      {
        Mouse.OverrideCursor = Cursors.Wait;

        // Logger setup failures are only logged, and the read still starts. The wrappers are
        // created anew on each call.
        var initializeLogger = new ComLibInitializeLogger();
        if (initializeLogger.Invoke(Constants.ComLibLoggerConfigFile) != 0)
        {
          Log.Error("Failed to setup ComLib Logger with config file");
        }
        var setLoggerPath = new ComLibSetLoggerPath();
        if (setLoggerPath.Invoke(ApplicationPaths.ComLibLogPath) != 0)
        {
          Log.Error("Failed to set the Logger path for ComLib");
        }

        // Only starts the read. Completion is reported later through OnPerform.
        readInfoDataStateMachine.ReadInfoData();
      }
      return success;
    }
    
    private void ShowReadInfoDialog()
    {
      var header = new PumpInfoHeader();
      var comLibGetInfo = new ComLibGetInfo();
      // Any non-zero return skips the whole block, so the view model is not filled and no dialog
      // is shown.
      int returnValue = comLibGetInfo.Invoke(header);
      if (returnValue == 0)
      {
        string dialogTitle = ReadInfoViewRes.DialogTitle;
        readInfoDataViewModel.SerialNumber = header.SerialNbr;
        // The current culture is used here, unlike the fields around it. For example, 12.5 becomes
        // "12.500", or "12,500" under a comma-decimal culture.
        readInfoDataViewModel.Duration = header.OnHours.ToString("0.000");
        readInfoDataViewModel.HardwareVersion = header.HwVersion;
        readInfoDataViewModel.OffsetPressure = header.Offset.ToString(CultureInfo.InvariantCulture);
        readInfoDataViewModel.Language = header.Language;
        string majorFirmwareVersion = header.MajorFwVersion.ToString(CultureInfo.InvariantCulture);
        string minorFirmwareVersion = header.MinorFwVersion.ToString(CultureInfo.InvariantCulture);
        // Major 2 and minor 5 give "2.5"; minor 10 gives "2.10".
        readInfoDataViewModel.FirmwareVersion = string.Format("{0}.{1}", majorFirmwareVersion, minorFirmwareVersion);

        var dialogSettings = new DialogSettings {HideCancelButton = true, ShowAsModal = true};
        showDialog.Show(readInfoDataViewModel, dialogTitle, dialogSettings);
      }
    }

  }
}
