/*
 * Command that changes the pressure unit; its PrePerform stores the command parameter in
 * CommandData.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Settings
{
    public class ChangePressureUnitCommand : CommandBase<ChangePressureUnitCommandData>,  IChangePressureUnitCommand
    {
        public ChangePressureUnitCommand(ICommandHandler commandHandler)
          : base(commandHandler)
        {
        }

        /// <summary>
        /// Accepts the parameter only when it is a boxed PressureUnit; null or any other type
        /// leaves CommandData unchanged and returns false.
        /// </summary>
        public override bool PrePerform(object parameter)
        {
            bool canExecute = false;

            var commandData = this.CommandData;
            if (parameter is PressureUnit)
            {
                commandData.PressureUnit = (PressureUnit)parameter;
                canExecute = true;
            }

            return canExecute;
        }
    }
}
