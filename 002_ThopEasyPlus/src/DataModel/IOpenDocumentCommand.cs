/*
 * Empty command interface tying ICommand to OpenDocumentCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
    public interface IOpenDocumentCommand : ICommand<OpenDocumentCommandData>
    {
    }
}
