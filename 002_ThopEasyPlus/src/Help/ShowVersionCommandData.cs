using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Help
{
    /// <summary>
    /// Data class for ShowVersion command.
    /// Use CanExecuteSuccess and ExecuteSuccess property when executing a command synchronously.
    /// </summary>
    public class ShowVersionCommandData : Meltenex.Infrastructure.Commanding.ICommandData
    {
        /// <summary>
        /// This property can be used to override the behaviour of the CanExecute method of the
        /// BaseCommandHandler when executing a command synchronously.
        /// </summary>
        public bool CanExecuteSuccess { get; set; }

        /// <summary>
        /// This property can be used to override the behaviour of the Execute method of the
        /// BaseCommandHandler when executing a command synchronously.
        /// </summary>
        public bool ExecuteSuccess { get; set; }
    }
}
