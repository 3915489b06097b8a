using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using log4net;
using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// Reads the pump info: a worker thread starts the library's info thread for each pump name in
    /// turn until one starts, then waits for the window message that ends the read.
    /// </summary>
    public class ReadInfoDataStateMachine : IReadInfoDataStateMachineInternal
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Semaphore workerSemaphore = new Semaphore(0, 1);

        public ReadInfoDataState CurrentState { get; set; }

        public Semaphore WorkerSemaphore
        {
            get { return this.workerSemaphore; }
        }

        public string CurrentDeviceName { get; set; }

        public IntPtr MainWindowHandle { get; private set; }

        public void ReadInfoData()
        {
            this.MainWindowHandle = GetMainWindowHandle();
            new Thread(this.Work) { IsBackground = true }.Start();
        }

        public void MessageReceived(ComLibMessages comLibMessage)
        {
            switch (comLibMessage)
            {
                case ComLibMessages.WM_RD_INFO_DONE:
                    this.CurrentState = ReadInfoDataState.Done;
                    break;
                case ComLibMessages.WM_NO_PUMP_FOUND:
                    this.CurrentState = ReadInfoDataState.NoPumpFound;
                    break;
                default:
                    return;
            }
            this.WorkerSemaphore.Release();
        }

        public void CancelExecution()
        {
            this.CurrentState = ReadInfoDataState.Cancel;
            if (new ComLibCancelCommunication().Invoke() != 0)
            {
                Log.Error("Failed to cancel the ComLib communication");
            }
        }

        private void Work()
        {
            if (new ComLibInitialize().Invoke() != 0)
            {
                Log.Error("Failed to initialize ComLib");
            }
            // The command ends on the first WM_NO_PUMP_FOUND, so the next pump name is tried only
            // when the info thread cannot be started for the one before.
            if (!this.StartInfoThread(ReadInfoDataState.StartReadThopazPumpInfo, Constants.ThopazPumpName) &&
                !this.StartInfoThread(ReadInfoDataState.StartReadThopazPlusPumpInfo, Constants.ThopazPlusPumpName))
            {
                PostMessage(this.MainWindowHandle, (uint)ComLibMessages.WM_NO_PUMP_FOUND, IntPtr.Zero, IntPtr.Zero);
            }
            this.WorkerSemaphore.WaitOne();
        }

        private bool StartInfoThread(ReadInfoDataState state, string deviceName)
        {
            this.CurrentState = state;
            this.CurrentDeviceName = deviceName;
            return new ComLibStartInfoThread(deviceName).Invoke(this.MainWindowHandle) == 0;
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
