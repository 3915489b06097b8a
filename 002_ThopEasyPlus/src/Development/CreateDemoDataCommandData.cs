/*
 * Holds the can-execute and execute success flags of the demo-data command.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Development
{
    public class CreateDemoDataCommandData : ICommandData
    {
        public bool CanExecuteSuccess { get; set; }
        public bool ExecuteSuccess { get; set; }
    }
}
