/*
 * Empty command interface tying ICommand to SettingsCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Settings
{
    public interface ISettingsCommand : ICommand<SettingsCommandData>
    {
    }
}
