/*
 * Empty command interface tying ICommand to SaveAsDocumentCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
    public interface ISaveAsDocumentCommand : ICommand<SaveAsDocumentCommandData>
    {
    }
}
