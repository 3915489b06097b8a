/*
 * Sends one message at a time to the info-read state machine, starting from its start state.
 * Info-done and no-pump move it to their final states and release the worker semaphore. An error
 * message leaves the state unchanged and the semaphore unsignalled.
 */
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.Communication;
using Xunit;

namespace ThopEasyPlus.Tests.Communication
{
    public class ReadInfoDataStateMachineTests
    {
        [Theory]
        [InlineData(ComLibMessages.WM_RD_INFO_DONE, ReadInfoDataState.Done, true)]
        [InlineData(ComLibMessages.WM_NO_PUMP_FOUND, ReadInfoDataState.NoPumpFound, true)]
        [InlineData(ComLibMessages.WM_ERROR, ReadInfoDataState.StartReadThopazPumpInfo, false)]
        public void Message_EndsTheReadOnlyOnInfoDoneOrNoPump(ComLibMessages message, ReadInfoDataState expected, bool workerReleased)
        {
            var machine = new ReadInfoDataStateMachine { CurrentState = ReadInfoDataState.StartReadThopazPumpInfo };

            machine.MessageReceived(message);

            Assert.Equal(expected, machine.CurrentState);
            // WaitOne(0) polls without blocking, so it shows whether the machine signalled the
            // worker; a successful poll also consumes that signal.
            Assert.Equal(workerReleased, machine.WorkerSemaphore.WaitOne(0));
        }
    }
}
