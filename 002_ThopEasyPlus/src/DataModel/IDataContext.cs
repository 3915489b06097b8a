/*
 * Contract for the central data model: it exposes the therapy, event, flow, fluid and both
 * pressure tables, file version details, the running mode, loading from a typed file and tracking
 * of unsaved changes.
 */
using System;
using Meltenex.Infrastructure.DataContext;

namespace ThopEasyPlus.DataModel
{
    public interface IDataContext : IDataContextBase
    {
        ITherapyTable TherapyTable { get; }
        IEventTable EventTable { get; }
        IFlowTable FlowTable { get; }
        IFluidTable FluidTable { get; }
        IMeasuredPressureTable MeasuredPressureTable { get; }
        IPresetPressureTable PresetPressureTable { get; }
        ApplicationRunningMode ApplicationRunningMode { get; set; }
        IFileVersionInformationData FileVersionInformationData { get; }
        bool IsEmpty { get; }
        string InitialFilePath { get; set; }

        /// <summary>
        /// The flag lets callers leave event timestamps out when finding the earliest or latest
        /// date.
        /// </summary>
        DateTime GetEarliestDate(bool ignoreEvents);
        DateTime GetLatestDate(bool ignoreEvents);

        bool CheckForUnsavedChanges();
        void AcceptUnsavedChanges();

        bool LoadData(string filePath, FileType fileType);
    }
}
