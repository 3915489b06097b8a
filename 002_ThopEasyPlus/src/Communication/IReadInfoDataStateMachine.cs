using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// For storing pump data, the status of which has to be remembered throughout the life
    /// time of the application.
    /// </summary>
    public interface IReadInfoDataStateMachine
    {
        /// <summary>
        /// State advances as ComLib window messages arrive through MessageReceived.
        /// </summary>
        ReadInfoDataState CurrentState { get; }
        void ReadInfoData();
        void MessageReceived(ComLibMessages comLibMessage);

        /// <summary>
        /// This stops an ongoing read; the state machine then moves to Cancel.
        /// </summary>
        void CancelExecution();
    }
}
