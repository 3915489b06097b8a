/*
 * Holds the file path and type of a document to open, along with the command's success flags. The
 * static logger takes its name from this class through reflection.
 */
using System.Reflection;
using log4net;
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.DataModel
{
  public class OpenDocumentCommandData : ICommandData
  {
    public OpenDocumentCommandData()
    {
    }

    protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    public FileType FileType { get; set; }
    public string FilePath { get; set; }

    public bool CanExecuteSuccess { get; set; }

    public bool ExecuteSuccess { get; set; }
  }
}
