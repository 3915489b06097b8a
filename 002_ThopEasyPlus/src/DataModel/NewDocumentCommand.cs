using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.DataModel
{
    /// <summary>
    /// Runs the new document command.
    /// Called from a UI element, containing the command reference, using data binding e.g.:
    /// <Command="{Binding Path=Commands.NewDocumentCommand, Mode=OneTime}" 
    /// </summary>
    public class NewDocumentCommand : CommandBase<NewDocumentCommandData>, INewDocumentCommand
    {
        #region Construction

        /// <summary>
        /// All behaviour is in CommandBase; the command data type alone selects which handler runs.
        /// </summary>
        public NewDocumentCommand(ICommandHandler commandHandler)
            : base(commandHandler)
        {
        }

        #endregion
    }
}
