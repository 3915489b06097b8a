/*
 * Holds only the can-execute and execute success flags for main-window closing.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.MainWindow
{
  public class MainWindowClosingCommandData : ICommandData
  {
    public bool CanExecuteSuccess { get; set; }

    public bool ExecuteSuccess { get; set; }
  }
}
