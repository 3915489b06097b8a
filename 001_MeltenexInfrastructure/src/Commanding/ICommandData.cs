/*
 * Holds the success flags of a command's can-execute check and of its execution.
 */
namespace Meltenex.Infrastructure.Commanding
{
    public interface ICommandData
    {
        bool CanExecuteSuccess { get; set; }

        bool ExecuteSuccess { get; set; }
    }
}
