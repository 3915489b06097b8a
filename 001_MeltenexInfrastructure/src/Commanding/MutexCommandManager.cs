/*
 * Stores the currently active command and, each time it is assigned, asks WPF to re-query
 * CanExecute for commands.
 */
namespace Meltenex.Infrastructure.Commanding
{
    using System.Windows.Input;
    
    public class MutexCommandManager : IMutexCommandManager
    {
        private ICommand currentlyActiveCommand;

        #region IMutexCommandManager Members

        public ICommand CurrentlyActiveCommand
        {
            get
            { 
                return this.currentlyActiveCommand;
            }

            set
            {
                this.currentlyActiveCommand = value;

                // This runs even when the same command is assigned again, so controls bound to
                // commands refresh their enabled state right away instead of waiting for WPF's
                // next re-query.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        #endregion
    }
}
