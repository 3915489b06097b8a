/*
 * Gives tests an IDataContext backed by one real DataModel. The table properties return that
 * model's tables, so rows added through them are exactly what commands and view models read back.
 * Members these tests do not use throw NotSupportedException, so an unexpected call fails the
 * test.
 */
using System;
using Meltenex.Infrastructure.DataContext;
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.Tests.DataModel
{
    using DocumentModel = ThopEasyPlus.DataModel.DataModel;

    /// <summary>
    /// The document's tables behind IDataContext; loading only records the file it is asked for,
    /// and the unsaved-changes prompt answers UnsavedChangesPromptResult. The program's
    /// DataContext holds a WPF converter, so Mono cannot load it.
    /// </summary>
    internal class DocumentDataContext : DataContextBase, IDataContext
    {
        /// <summary>
        /// One model for the whole life of the context; every table property returns the same table
        /// on each call, so added rows persist.
        /// </summary>
        private readonly DocumentModel model = new DocumentModel();

        public ITherapyTable TherapyTable => model.TherapyData;
        public IEventTable EventTable => model.EventData;
        public IFlowTable FlowTable => model.FlowData;
        public IFluidTable FluidTable => model.FluidData;
        public IMeasuredPressureTable MeasuredPressureTable => model.MeasuredPressureData;
        public IPresetPressureTable PresetPressureTable => model.PresetPressureData;
        public ApplicationRunningMode ApplicationRunningMode { get; set; }
        public IFileVersionInformationData FileVersionInformationData => throw new NotSupportedException();
        public bool IsEmpty => throw new NotSupportedException();
        public string InitialFilePath { get; set; }
        /// <summary>
        /// Defaults to true so commands go ahead; a test sets it to false to act as a cancel at the
        /// prompt.
        /// </summary>
        public bool UnsavedChangesPromptResult { get; set; } = true;
        public string LoadedFilePath { get; private set; }
        public FileType LoadedFileType { get; private set; }
        public DateTime GetEarliestDate(bool ignoreEvents) => throw new NotSupportedException();
        public DateTime GetLatestDate(bool ignoreEvents) => throw new NotSupportedException();
        public bool CheckForUnsavedChanges() => UnsavedChangesPromptResult;
        public void AcceptUnsavedChanges() => throw new NotSupportedException();

        /// <summary>
        /// Returns success without opening the file or changing the model, so a test can check
        /// afterwards which path and type the command chose.
        /// </summary>
        public bool LoadData(string filePath, FileType fileType)
        {
            LoadedFilePath = filePath;
            LoadedFileType = fileType;
            return true;
        }
    }
}
