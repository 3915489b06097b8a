using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Help
{
    /// <summary>
    /// Carries the outcome flags of the show-help command.
    /// </summary>
    public class ShowHelpCommandData : ICommandData
    {
        #region Properties for CommandData

            /// <summary>
            ///     The CanExecuteSuccess flag, indicates if <see cref="ShowHelpCommandHandler.ActionCanExecute">
            ///         ActionCanExecute
            ///     </see>
            ///     has returned true.
            /// </summary>
            public bool CanExecuteSuccess { get; set; }

            /// <summary>
            ///     The ExecuteSuccess flag, indicates if the <see cref="ShowHelpCommandHandler.Action"> Action </see> has
            ///     finished success.
            /// </summary>
            public bool ExecuteSuccess { get; set; }

        #endregion
    }
}
