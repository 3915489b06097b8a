/*
 * Empty command interface tying ICommand to ChangePressureUnitCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Settings
{
    public interface IChangePressureUnitCommand : ICommand<ChangePressureUnitCommandData>
    {
    }
}
