/*
 * Runs the reading of therapy log data from a pump as a command that holds the shared mutex
 * command manager for the whole read. CanPerform allows a start only when no command is active.
 * PrePerform claims the mutex and checks that the log directory exists and can be written to.
 * Perform then shows a progress dialog and starts the state machine. After that, window messages
 * from the communication library arrive through OnPerform, are passed to the state machine, and
 * either update progress or end the read. Each ending message goes through ReadDone, which closes
 * the dialog and frees the mutex.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Windows;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.MainWindow;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using ThopEasyPlus.Utilities;
using ThopEasyPlusRes;

namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// The class is both its own command and a perform registrar for
    /// WindowMessageReceivedCommandData, and the registrar side is how library messages reach it
    /// while a read runs.
    /// </summary>
    public class ReadTherapyLogDataCommand : CommandBase<ReadTherapyLogDataCommandData>,
        ICommandPerformRegistrar<WindowMessageReceivedCommandData>, IReadTherapyLogDataCommand
    {
        /// <summary>
        /// Receives every message this command handles, plus one synthesized no-pump-file message,
        /// and carries out the read and cancel steps.
        /// </summary>
        private readonly IReadTherapyLogDataStateMachine readTherapyLogDataStateMachine;
        private readonly IMutexCommandManager mutexCommandManager;
        private readonly ITherapyLogFileHandler therapyLogFileHandler;
        private readonly IOpenDocumentCommand openDocumentCommand;
        private readonly IShowDialog showDialog;
        private readonly IUserNotification userNotification;
        /// <summary>
        /// Native progress query that fills the two progress fields below by reference.
        /// </summary>
        private readonly ComLibGetProgress comLibGetProgress = new ComLibGetProgress();
        /// <summary>
        /// Created anew in each successful Perform and disposed in ReadDone, so the message
        /// handlers that use it rely on Perform having run first.
        /// </summary>
        private IProgressDialogViewModel progressDialogViewModel;
        /// <summary>
        /// Written by ComLibGetProgress through ref parameters; a maximum of 0 is handled in
        /// OnPerform as a missing pump file.
        /// </summary>
        private uint currentProgressValue;
        private uint maximalProgressValue;

        public ReadTherapyLogDataCommand(ICommandHandler commandHandler, 
                                         IUserNotification userNotification, 
                                         IShowDialog showDialog,
                                         IReadTherapyLogDataStateMachine readTherapyLogDataStateMachine,
                                         IMutexCommandManager mutexCommandManager,
                                         ITherapyLogFileHandler therapyLogFileHandler,
                                         IOpenDocumentCommand openDocumentCommand) : base(commandHandler)
        {
            // From construction on, OnPerform is called for every window message, and the
            // active-command check there keeps it from reacting when another command, or none, is
            // running.
            commandHandler.AddRegistrar(this);

            this.userNotification = userNotification;
            this.showDialog = showDialog;
            this.readTherapyLogDataStateMachine = readTherapyLogDataStateMachine;
            this.mutexCommandManager = mutexCommandManager;
            this.therapyLogFileHandler = therapyLogFileHandler;
            this.openDocumentCommand = openDocumentCommand;

            // These are only starting values; the library overwrites both on the first progress
            // query.
            currentProgressValue = 0;
            maximalProgressValue = 100;
        }

        /// <summary>
        /// Returns the incoming success flag unchanged, so this handler never turns a successful
        /// dispatch into a failure; a message type not covered by the switch throws instead.
        /// </summary>
        public bool OnPerform(WindowMessageReceivedCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool result = commandPerformSuccess;

            if (result && (mutexCommandManager.CurrentlyActiveCommand == this))
            {
                Log.InfoFormat("<-\t ReadTherapyLogDataCommand Received message: '{0}', WParam: '{1}'", commandData.ComLibMessage, commandData.WParam);

                // forward message to state machine
                readTherapyLogDataStateMachine.MessageReceived(commandData);

                // The state machine has already seen the message, so this switch handles only the
                // UI side: progress, result files, notifications and releasing the mutex.
                switch (commandData.ComLibMessage)
                {
                    case ComLibMessages.WM_USER:
                        // can be ignored
                        break;
                    case ComLibMessages.WM_RD_LOG_DONE:
                        // can be ignored
                        break;
                    case ComLibMessages.WM_ERROR:
                        // can be ignored
                        break;
                    case ComLibMessages.WM_INITIALIZATION_DONE:
                        // already dealt with by command start message
                        break;

                    // Both the info-done message and the progress message refresh the dialog from
                    // the library's counters before the zero-maximum check below.
                    case ComLibMessages.WM_RD_INFO_DONE:
                    case ComLibMessages.WM_PROGRESS:
                        ReadProgressData();

                        if (maximalProgressValue == 0)
                        {
                            // NoPumpFileFound message doesnt send NoPumpFileFoundDone message
                            // therefore read is directly done
                            WindowMessageReceivedCommandData winCommandData = new WindowMessageReceivedCommandData
                                                                                  { ComLibMessage = ComLibMessages.WM_NO_PUMP_FILE_FOUND };
                            readTherapyLogDataStateMachine.MessageReceived(winCommandData);
                        }
                        break;

                    case ComLibMessages.WM_PURGE_DONE:
                    {
                        // COMLib signals it is done
                        // process file data from COMLib created pump file
                        string fullFilename = ApplicationPaths.PumpFilePath;
                        // Converts the pump file written by the library into log files in the
                        // therapy log directory. If this call throws, ReadDone is not reached and
                        // the command stays active.
                        therapyLogFileHandler.CreateLogFilesFromPumpFile(FileType.pmp, fullFilename,
                            ApplicationPaths.TherapyLogDirectory);
                        ReadDone();

                        // Runs after ReadDone has closed the dialog and freed the mutex, and the
                        // open-document command is given the log directory rather than a single
                        // file.
                        openDocumentCommand.CommandData.FilePath = ApplicationPaths.TherapyLogDirectory;
                        openDocumentCommand.Execute(null);
                        break;
                    }
                    // The no-pump, no-log-file and read-error endings all close the dialog first
                    // and then show an error box with their own message text.
                    case ComLibMessages.WM_NO_PUMP_FOUND:
                        ReadDone();
                        userNotification.NotifyUser(ReadInfoViewRes.ErrorComLibMessageMessage,
                            ReadInfoViewRes.ErrorReadInfoDataCaption,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                        break;

                    case ComLibMessages.WM_NO_PUMP_FILE_FOUND_DONE:
                        ReadDone();
                        userNotification.NotifyUser(ReadInfoViewRes.NoLogFileFoundOnDeviceMessage,
                            ReadInfoViewRes.ErrorTherapyLogDataCaption,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                        break;

                    case ComLibMessages.WM_READ_ERROR:
                        ReadDone();
                        userNotification.NotifyUser(ReadInfoViewRes.ReadingLogFileErrorMessage,
                            ReadInfoViewRes.ErrorTherapyLogDataCaption,
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                        break;

                    // A cancel ends quietly: the dialog closes and the mutex is freed without any
                    // notification.
                    case ComLibMessages.WM_READ_CANCELLED:
                        ReadDone();
                        break;
                    // Any message value not listed above throws from here.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return result;
        }


        /// <summary>
        /// Defines whether the command can be executed or not.
        /// Dependency property: 'CurrentlyActiveCommand'
        /// </summary>
        /// <param name="parameter">The command parameter</param>
        /// <returns>True if the command may be executed; otherwise false</returns>
        public override bool CanPerform(object parameter)
        {
            // While a read runs, this command itself is the active one, so a second start is
            // refused until ReadDone or a failed Perform clears it.
            return (mutexCommandManager.CurrentlyActiveCommand == null);
        }


        /// <summary>
        /// Check existence of target folder and try to create if nonexistent
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public override bool PrePerform(object parameter)
        {
            bool result = true;

            Log.Info("ReadTherapyLogDataCommand triggered");
            // The mutex is claimed before the directory checks. If they fail, Perform receives
            // false and releases it again.
            mutexCommandManager.CurrentlyActiveCommand = this;

            // The results of these creation attempts are not used directly; the Directory.Exists
            // check below decides. Only the log directory is tested, while the pump file's
            // directory is just prepared.
            Util.TryCreateTargetDirectory(ApplicationPaths.TherapyLogDirectory);
            Util.TryCreateTargetDirectory(Path.GetDirectoryName(ApplicationPaths.PumpFilePath));

            if (!Directory.Exists(ApplicationPaths.TherapyLogDirectory))
            {
                result = false;
            }
            else
            {
                // check directory write access
                try
                {
                    if (result)
                    {
                        // try to create file to check write access
                        string dummyContent = "Accesstest";
                        // Writing and then deleting a small file proves write access, and an
                        // exception from either step makes the result false.
                        string dummyPath = "test.log";
                        string filePath = Path.Combine(ApplicationPaths.TherapyLogDirectory, dummyPath);
                        File.WriteAllText(filePath, dummyContent);
                        File.Delete(filePath);
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            // check if directory is valid, notify user if not!
            if (!result)
            {
                // One error message covers both a missing directory and a failed write test.
                userNotification.NotifyUser(ReadInfoViewRes.ErrorInvalidFolder, 
                                            ReadInfoViewRes.ErrorTherapyLogDataCaption,
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Hand);
            }

            return result;
        }

        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            // When PrePerform has failed, no dialog is shown and no read is started.
            bool result = prePerformSuccess;

            if (result)
            {
                progressDialogViewModel = new ProgressDialogViewModel();
                progressDialogViewModel.ProgressMessage = MainWindowRes.ProgressDialog_LoadingLogFiles;
                // A cancel from the dialog reaches the state machine through this handler, and
                // ReadDone detaches it again.
                progressDialogViewModel.UserCancelled += ProgressDialogViewModelOnUserCancelled;

                // Only the Cancel button is shown; the dialog is closed by code through OnDialogOk
                // in ReadDone.
                DialogSettings dialogSettings = new DialogSettings
                {
                    HideCancelButton = false,
                    HideOkButton = true,
                    ShowAsModal = false,
                    ResizeMode = ResizeMode.NoResize
                };
                showDialog.Show(progressDialogViewModel,
                                ReadInfoViewRes.ReadTherapyLogDialogTitle, dialogSettings);

                // Starts the read; the rest of the command's work happens in OnPerform as messages
                // arrive.
                readTherapyLogDataStateMachine.ReadTherapyLogData();
            }
            else
            {
                // Releases the mutex claimed in PrePerform so that other commands can start.
                mutexCommandManager.CurrentlyActiveCommand = null;
            }

            return result;
        }

        /// <summary>
        /// Ends a read in a fixed order: detach the cancel handler, close the dialog with a
        /// positive result, dispose the view model, then free the mutex so the next command can
        /// start.
        /// </summary>
        private void ReadDone()
        {
            Log.Info("ReadTherapyLogDataCommand resetting mutex command manager");

            // Detached before disposal so that a later cancel event no longer reaches the state
            // machine.
            progressDialogViewModel.UserCancelled -= ProgressDialogViewModelOnUserCancelled;

            progressDialogViewModel.OnDialogOk();
            progressDialogViewModel.Dispose();
            mutexCommandManager.CurrentlyActiveCommand = null;
        }

        /// <summary>
        /// Only forwards the cancel request; the dialog stays open until an ending message calls
        /// ReadDone.
        /// </summary>
        private void ProgressDialogViewModelOnUserCancelled(object sender, EventArgs eventArgs)
        {
            readTherapyLogDataStateMachine.CancelExecution();
        }

        private void ReadProgressData()
        {
            // Get readback progress
            comLibGetProgress.Invoke(ref currentProgressValue, ref maximalProgressValue);
            // The maximum is set before the value so the percentage uses the current maximum; for
            // example, 30 of 120 shows 25.
            progressDialogViewModel.MaxValue = maximalProgressValue;
            progressDialogViewModel.UpdateProgressValue(currentProgressValue);
            Log.InfoFormat("Progress: {0} / {1} ", currentProgressValue, maximalProgressValue);
        }
    }
}
