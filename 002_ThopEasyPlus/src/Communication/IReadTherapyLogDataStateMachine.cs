using ThopEasyPlus.MainWindow;

namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// For storing pump data, the status of which has to be remembered throughout the life
    /// time of the application.
    /// </summary>
    public interface IReadTherapyLogDataStateMachine
    {
        /// <summary>
        /// The state changes in response to window messages passed to MessageReceived.
        /// </summary>
        ReadTherapyLogDataState CurrentState { get; }
        void ReadTherapyLogData();
        void MessageReceived(WindowMessageReceivedCommandData commandData);

        /// <summary>
        /// This requests cancellation; state goes to CancelRead and then CancellationDone.
        /// </summary>
        void CancelExecution();
    }
}
