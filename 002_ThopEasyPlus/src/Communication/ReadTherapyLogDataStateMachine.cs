using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using log4net;
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.MainWindow;
using ThopEasyPlus.Settings;

namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// Reads the therapy logs from the pump into ApplicationPaths.PumpFilePath: a worker thread runs
    /// one library step at a time and waits until the window message that ends the step has moved
    /// the state on.
    /// </summary>
    public class ReadTherapyLogDataStateMachine : IReadTherapyLogDataStateMachineInternal
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Semaphore workerSemaphore = new Semaphore(0, 1);

        public ReadTherapyLogDataState CurrentState { get; set; }

        public Semaphore WorkerSemaphore
        {
            get { return this.workerSemaphore; }
        }

        public string CurrentDeviceName { get; set; }

        public IntPtr MainWindowHandle { get; private set; }

        public void ReadTherapyLogData()
        {
            this.MainWindowHandle = GetMainWindowHandle();
            this.CurrentState = ReadTherapyLogDataState.Initializing;
            new Thread(this.Work) { IsBackground = true }.Start();
        }

        public void MessageReceived(WindowMessageReceivedCommandData commandData)
        {
            // Only a step the worker waits on is ended by a message.
            if (this.CurrentState != ReadTherapyLogDataState.StartReadThopazPump &&
                this.CurrentState != ReadTherapyLogDataState.StartReadThopazPlusPump &&
                this.CurrentState != ReadTherapyLogDataState.PurgePumpFile &&
                this.CurrentState != ReadTherapyLogDataState.CancelRead)
            {
                return;
            }

            switch (commandData.ComLibMessage)
            {
                case ComLibMessages.WM_NO_PUMP_FOUND:
                    if (this.CurrentState == ReadTherapyLogDataState.StartReadThopazPump)
                    {
                        // The command ends on "no pump", so it hears it only for the last pump name.
                        this.CurrentState = ReadTherapyLogDataState.StartReadThopazPlusPump;
                        commandData.ComLibMessage = ComLibMessages.WM_USER;
                    }
                    else
                    {
                        this.CurrentState = ReadTherapyLogDataState.NoPumpFound;
                    }
                    break;
                case ComLibMessages.WM_RD_LOG_DONE:
                    this.CurrentState = ReadTherapyLogDataState.PurgePumpFile;
                    break;
                case ComLibMessages.WM_PURGE_DONE:
                    this.CurrentState = ReadTherapyLogDataState.Done;
                    break;
                case ComLibMessages.WM_NO_PUMP_FILE_FOUND:
                    this.CurrentState = ReadTherapyLogDataState.NoPumpFileFound;
                    break;
                case ComLibMessages.WM_READ_ERROR:
                    this.CurrentState = ReadTherapyLogDataState.ReadError;
                    break;
                case ComLibMessages.WM_READ_CANCELLED:
                    this.CurrentState = ReadTherapyLogDataState.CancellationDone;
                    break;
                default:
                    // progress and the like do not end a step
                    return;
            }
            this.WorkerSemaphore.Release();
        }

        public void CancelExecution()
        {
            this.CurrentState = ReadTherapyLogDataState.CancelRead;
            if (new ComLibCancelCommunication().Invoke() != 0)
            {
                Log.Error("Failed to cancel the ComLib communication");
            }
        }

        private void Work()
        {
            if (new ComLibInitializeLogger().Invoke(Constants.ComLibLoggerConfigFile) != 0)
            {
                Log.Error("Failed to setup ComLib Logger with config file");
            }
            if (new ComLibSetLoggerPath().Invoke(ApplicationPaths.ComLibLogPath) != 0)
            {
                Log.Error("Failed to set the Logger path for ComLib");
            }
            if (new ComLibInitialize().Invoke() != 0)
            {
                Log.Error("Failed to initialize ComLib");
            }
            this.CurrentState = ReadTherapyLogDataState.StartReadThopazPump;

            while (true)
            {
                switch (this.CurrentState)
                {
                    case ReadTherapyLogDataState.StartReadThopazPump:
                        this.StartLogThread(Constants.ThopazPumpName);
                        break;
                    case ReadTherapyLogDataState.StartReadThopazPlusPump:
                        this.StartLogThread(Constants.ThopazPlusPumpName);
                        break;
                    case ReadTherapyLogDataState.PurgePumpFile:
                        // Without a purge the command is still told that the pump file is read.
                        if (!SettingsReader.GetSavedPurgingEnabledValueOrDefault() ||
                            new ComLibStartPurgeThread(this.CurrentDeviceName).Invoke(this.MainWindowHandle) != 0)
                        {
                            this.Post(ComLibMessages.WM_PURGE_DONE);
                        }
                        break;
                    case ReadTherapyLogDataState.CancelRead:
                        break;
                    case ReadTherapyLogDataState.NoPumpFileFound:
                        // the library sends no done message of its own for a pump without log file
                        this.Post(ComLibMessages.WM_NO_PUMP_FILE_FOUND_DONE);
                        return;
                    default:
                        return;
                }
                this.WorkerSemaphore.WaitOne();
            }
        }

        private void StartLogThread(string deviceName)
        {
            this.CurrentDeviceName = deviceName;
            var startLogThread = new ComLibStartLogThread(deviceName, Constants.ProgramNameInternal, ApplicationPaths.PumpFilePath);
            // A pump the library cannot be asked is answered as the library answers a missing one.
            if (startLogThread.Invoke(this.MainWindowHandle) != 0)
            {
                this.Post(ComLibMessages.WM_NO_PUMP_FOUND);
            }
        }

        private void Post(ComLibMessages comLibMessage)
        {
            PostMessage(this.MainWindowHandle, (uint)comLibMessage, IntPtr.Zero, IntPtr.Zero);
        }

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr windowHandle, uint message, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The only member naming WPF types: the library posts its messages to the main window.
        /// </summary>
        private static IntPtr GetMainWindowHandle()
        {
            return new WindowInteropHelper(Application.Current.MainWindow).Handle;
        }
    }
}
