/*
 * Save-document command whose behaviour comes entirely from CommandBase, with
 * SaveDocumentCommandData and the given command handler.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
    public class SaveDocumentCommand : CommandBase<SaveDocumentCommandData>, ISaveDocumentCommand
    {
        public SaveDocumentCommand(ICommandHandler commandHandler)
            : base(commandHandler)
        {
        }
    }
}
