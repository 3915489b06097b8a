using System;
using System.Threading;
using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// For storing pump data, the status of which has to be remembered throughout the life
    /// time of the application.
    /// </summary>
    public interface IReadInfoDataStateMachineInternal : IReadInfoDataStateMachine
    {
        /// <summary>
        /// Hides the read-only CurrentState so the worker can set state.
        /// </summary>
        new ReadInfoDataState CurrentState { get; set; }
        /// <summary>
        /// The worker thread waits on this semaphore between sequential read steps.
        /// </summary>
        Semaphore WorkerSemaphore { get; }
        string CurrentDeviceName { get; set; }
        /// <summary>
        /// The native library posts its completion messages to this window handle.
        /// </summary>
        IntPtr MainWindowHandle { get; }
    }
}
