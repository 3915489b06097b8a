/*
 * Contract for creating therapy log files from a pump file and for loading one log file back.
 */
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public interface ITherapyLogFileHandler
    {
        void CreateLogFilesFromPumpFile(FileType type, string source, string target);
        ITherapyLogFile Load(string filePath, ApplicationRunningMode applicationRunningMode);
    }
}
