/*
 * Empty command interface tying ICommand to NewDocumentCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
    public interface INewDocumentCommand : ICommand<NewDocumentCommandData>
    {
    }
}
