/*
 * Extends command data with a checked flag, which ToolBase reads and writes as its IsChecked.
 */
namespace Meltenex.Infrastructure.Commanding
{
    public interface IToolData : ICommandData
    {
        bool IsChecked { get; set; }
    }
}
