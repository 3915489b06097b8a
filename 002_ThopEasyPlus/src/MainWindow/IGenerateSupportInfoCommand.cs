/*
 * Empty command interface tying ICommand to GenerateSupportInfoCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
    public interface IGenerateSupportInfoCommand : ICommand<GenerateSupportInfoCommandData>
    {
    }
}
