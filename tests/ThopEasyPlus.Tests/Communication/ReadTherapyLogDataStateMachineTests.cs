/*
 * Drives the therapy-log read state machine with window messages. Each step checks the new state,
 * whether the worker semaphore was released, and what the machine leaves in the message data that
 * the command sees next. A first no-pump message is rewritten and retried with the second pump
 * kind, progress changes nothing, log-done leads to a purge, and ending messages reach final
 * states. Every state change in these tests releases the worker exactly once.
 */
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.Communication;
using ThopEasyPlus.MainWindow;
using Xunit;

namespace ThopEasyPlus.Tests.Communication
{
    public class ReadTherapyLogDataStateMachineTests
    {
        /// <summary>
        /// Returns the same command data object the machine received, so a test can see whether the
        /// machine rewrote ComLibMessage before the command hears it.
        /// </summary>
        private static WindowMessageReceivedCommandData Receive(ReadTherapyLogDataStateMachine machine, ComLibMessages message)
        {
            var commandData = new WindowMessageReceivedCommandData { ComLibMessage = message };
            machine.MessageReceived(commandData);
            return commandData;
        }

        [Fact]
        public void NoPump_TriesThopazPlusBeforeTheCommandHearsIt()
        {
            var machine = new ReadTherapyLogDataStateMachine { CurrentState = ReadTherapyLogDataState.StartReadThopazPump };

            // The first no-pump message is swallowed: it comes back as WM_USER, the state moves on
            // to reading the second pump kind, and the worker is released to start that read.
            Assert.Equal(ComLibMessages.WM_USER, Receive(machine, ComLibMessages.WM_NO_PUMP_FOUND).ComLibMessage);
            Assert.Equal(ReadTherapyLogDataState.StartReadThopazPlusPump, machine.CurrentState);
            Assert.True(machine.WorkerSemaphore.WaitOne(0));

            // From the second pump's state, the same message passes through unchanged and ends the
            // read at NoPumpFound.
            Assert.Equal(ComLibMessages.WM_NO_PUMP_FOUND, Receive(machine, ComLibMessages.WM_NO_PUMP_FOUND).ComLibMessage);
            Assert.Equal(ReadTherapyLogDataState.NoPumpFound, machine.CurrentState);
            Assert.True(machine.WorkerSemaphore.WaitOne(0));
        }

        [Fact]
        public void ReadDone_PurgesThenPurgeDoneEndsTheRead()
        {
            var machine = new ReadTherapyLogDataStateMachine { CurrentState = ReadTherapyLogDataState.StartReadThopazPlusPump };

            Receive(machine, ComLibMessages.WM_PROGRESS);
            Assert.Equal(ReadTherapyLogDataState.StartReadThopazPlusPump, machine.CurrentState);
            // A progress message neither moves the state nor releases the worker.
            Assert.False(machine.WorkerSemaphore.WaitOne(0));

            Receive(machine, ComLibMessages.WM_RD_LOG_DONE);
            // Log-done does not end the read; it moves on to purging the pump file and wakes the
            // worker for that step.
            Assert.Equal(ReadTherapyLogDataState.PurgePumpFile, machine.CurrentState);
            Assert.True(machine.WorkerSemaphore.WaitOne(0));

            Receive(machine, ComLibMessages.WM_PURGE_DONE);
            Assert.Equal(ReadTherapyLogDataState.Done, machine.CurrentState);
            Assert.True(machine.WorkerSemaphore.WaitOne(0));

            // the worker has ended: a late message moves nothing
            Receive(machine, ComLibMessages.WM_READ_ERROR);
            Assert.Equal(ReadTherapyLogDataState.Done, machine.CurrentState);
            // The signal from Done was already consumed by the previous WaitOne, so false here
            // means the late error signalled nothing new.
            Assert.False(machine.WorkerSemaphore.WaitOne(0));
        }

        /// <summary>
        /// Each case is a state plus a message that ends the read from it. Even a read already
        /// being cancelled ends at NoPumpFound if the pump disappears. Unlike the first no-pump
        /// message, these messages reach the command unchanged.
        /// </summary>
        [Theory]
        [InlineData(ReadTherapyLogDataState.StartReadThopazPump, ComLibMessages.WM_NO_PUMP_FILE_FOUND, ReadTherapyLogDataState.NoPumpFileFound)]
        [InlineData(ReadTherapyLogDataState.StartReadThopazPump, ComLibMessages.WM_READ_ERROR, ReadTherapyLogDataState.ReadError)]
        [InlineData(ReadTherapyLogDataState.CancelRead, ComLibMessages.WM_READ_CANCELLED, ReadTherapyLogDataState.CancellationDone)]
        [InlineData(ReadTherapyLogDataState.CancelRead, ComLibMessages.WM_NO_PUMP_FOUND, ReadTherapyLogDataState.NoPumpFound)]
        public void EndingMessage_EndsTheRead(ReadTherapyLogDataState state, ComLibMessages message, ReadTherapyLogDataState expected)
        {
            var machine = new ReadTherapyLogDataStateMachine { CurrentState = state };

            Assert.Equal(message, Receive(machine, message).ComLibMessage);
            Assert.Equal(expected, machine.CurrentState);
            Assert.True(machine.WorkerSemaphore.WaitOne(0));
        }
    }
}
