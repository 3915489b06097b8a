/*
 * Empty command interface tying ICommand to ShowHelpCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Help
{
    public interface IShowHelpCommand : ICommand<ShowHelpCommandData>
    {
    }
}
