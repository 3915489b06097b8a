/*
 * Declares a command with a checked state, as ToolBase uses for toggle buttons.
 */
namespace Meltenex.Infrastructure.Commanding
{
    public interface ITool<out TD> : ICommandBase<TD>
    {
        bool IsChecked { get; set; }
    }
}
