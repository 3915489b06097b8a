/*
 * Two pump read commands that share one IMutexCommandManager block each other. While the shared
 * slot holds no command, both report they can execute. Once either command is recorded as active,
 * neither can.
 */
using System.Windows.Input;
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.Communication;
using Xunit;

namespace ThopEasyPlus.Tests.Communication
{
    public class PumpCommandsTests
    {
        /// <summary>
        /// Holds the active command; the program's MutexCommandManager also asks WPF's
        /// CommandManager to requery, which Mono cannot load.
        /// </summary>
        private class ActiveCommandSlot : IMutexCommandManager
        {
            /// <summary>
            /// A plain auto-property: the test sets the active command by hand, and nothing here
            /// clears it again.
            /// </summary>
            public ICommand CurrentlyActiveCommand { get; set; }
        }

        [Fact]
        public void APumpReadCanStartOnlyWhileNoCommandHoldsTheSlot()
        {
            var commandHandler = new CommandHandler();
            var slot = new ActiveCommandSlot();
            // Both commands receive the same slot instance, and that shared slot is what couples
            // them.
            var readInfo = new ReadInfoDataCommand(commandHandler, new ReadInfoDataViewModel(), null, null,
                                                   new ReadInfoDataStateMachine(), slot);
            var readLogs = new ReadTherapyLogDataCommand(commandHandler, null, null, new ReadTherapyLogDataStateMachine(),
                                                         slot, null, null);

            Assert.True(readInfo.CanExecute(null));
            Assert.True(readLogs.CanExecute(null));

            // Marking the log read as active blocks the info read and also blocks the log read
            // itself, so the holder gets no exemption in CanExecute.
            slot.CurrentlyActiveCommand = readLogs;
            Assert.False(readInfo.CanExecute(null));
            Assert.False(readLogs.CanExecute(null));
        }
    }
}
