/*
 * Holds the file path and type for a save-as command plus its can-execute and execute success
 * flags.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
  public class SaveAsDocumentCommandData : ICommandData
  {
    public FileType FileType { get; set; }
    public string FilePath { get; set; }

    public bool CanExecuteSuccess { get; set; }

    public bool ExecuteSuccess { get; set; }
  }
}
