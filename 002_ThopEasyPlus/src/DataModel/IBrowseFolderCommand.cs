/*
 * Empty command interface tying ICommand to BrowseFolderCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
    public interface IBrowseFolderCommand : ICommand<BrowseFolderCommandData>
    {
    }
}
