/*
 * Empty command interface tying ICommand to CreateDemoDataCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Development
{
    public interface ICreateDemoDataCommand : ICommand<CreateDemoDataCommandData>
    {
    }
}
