/*
 * Empty command interface tying ICommand to ShowVersionCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Help
{
    public interface IShowVersionCommand : ICommand<ShowVersionCommandData>
    {
    }
}
