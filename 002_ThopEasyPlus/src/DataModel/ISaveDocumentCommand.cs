/*
 * Empty command interface tying ICommand to SaveDocumentCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
    public interface ISaveDocumentCommand : ICommand<SaveDocumentCommandData>
    {
    }
}
