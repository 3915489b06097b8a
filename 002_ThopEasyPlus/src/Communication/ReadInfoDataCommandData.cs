/*
 * Command data that carries separate success flags for can-execute and execute.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Communication
{
    public class ReadInfoDataCommandData : ICommandData
    {
        public bool CanExecuteSuccess { get; set; }

        public bool ExecuteSuccess { get; set; }
    }
}
