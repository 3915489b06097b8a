/*
 * Command interface for reading therapy logs, disposable, carrying ReadTherapyLogDataCommandData.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Communication
{
    public interface IReadTherapyLogDataCommand : ICommand<ReadTherapyLogDataCommandData>
    {
    }
}
