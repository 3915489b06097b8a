/*
 * Carries one window message from MainWindow.WndProc to the command handler: the message as a
 * ComLibMessages value, its WParam and LParam, and the success flags ICommandData requires.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public class WindowMessageReceivedCommandData : ICommandData
    {
        
        public ComLibWrapper.ComLibMessages ComLibMessage { get; set; }
        public uint WParam { get; set; }
        public int LParam { get; set; }

        #region ICommandData Members

        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }
        #endregion
    }
}
