using System;
using System.Threading;
using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// For storing pump data, the status of which has to be remembered throughout the life
    /// time of the application.
    /// </summary>
    public interface IReadTherapyLogDataStateMachineInternal : IReadTherapyLogDataStateMachine
    {
        /// <summary>
        /// The setter lets the worker move the state forward.
        /// </summary>
        new ReadTherapyLogDataState CurrentState { get; set; }
        /// <summary>
        /// The worker waits on this semaphore between the read steps, which run one at a time.
        /// </summary>
        Semaphore WorkerSemaphore { get; }
        string CurrentDeviceName { get; set; }
        /// <summary>
        /// The native library posts messages to this window handle.
        /// </summary>
        IntPtr MainWindowHandle { get; }
    }
}
