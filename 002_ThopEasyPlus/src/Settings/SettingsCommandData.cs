/*
 * Command data for settings commands. One class holds only the two success flags; the other also
 * carries a PressureUnit value for the pressure-unit change.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Settings
{
    public class SettingsCommandData : ICommandData
    {
        public bool CanExecuteSuccess { get; set; }
        public bool ExecuteSuccess { get; set; }
    }

    public class ChangePressureUnitCommandData : ICommandData
    {
        public PressureUnit PressureUnit { get; set; }
        public bool CanExecuteSuccess { get; set; }
        public bool ExecuteSuccess { get; set; }
    }
}
