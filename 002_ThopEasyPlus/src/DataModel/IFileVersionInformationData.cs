/*
 * Read-only version and environment details, all held as strings, describing the application and
 * data model behind the data.
 */
namespace ThopEasyPlus.DataModel
{
    public interface IFileVersionInformationData
    {
        string ApplicationVersion { get; }
        string ApplicationName { get; }
        // The version of the IDataContext structure
        string DataModelVersion { get; }
        string PlatformVersion { get; }
        string PlatformLanguage { get; }
        string ApplicationMode { get; }
    }
}
