/*
 * Command interface for reading pump info, disposable, carrying ReadInfoDataCommandData.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Communication
{
    public interface IReadInfoDataCommand : ICommand<ReadInfoDataCommandData>
    {
    }
}
