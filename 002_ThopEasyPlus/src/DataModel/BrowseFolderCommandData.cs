/*
 * Holds a log path plus the can-execute and execute success flags of a command.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
  public class BrowseFolderCommandData : ICommandData
  {
    public string LogPath { get; set; }
    public bool CanExecuteSuccess { get; set; }

    public bool ExecuteSuccess { get; set; }
  }
}
