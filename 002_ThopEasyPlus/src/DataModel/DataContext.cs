/*
 * Holds the open therapy document in a typed DataSet and connects it to the application's New,
 * Save, Save As and window-closing commands. The constructor registers this object with the
 * command handler and hooks every table's row and clear events. Each event is passed on as an
 * untyped notification and as a notification per data interface. Loading fills the tables from a
 * log or pump file, a binary .thp file or .thpx XML, chosen by the stored file type; saving writes
 * .thpx XML or goes through Save As. The fields filePath and fileType are state shared across
 * calls: LoadData, Save As and New set them, and SaveData and CheckForUnsavedChanges read them.
 * AcceptChanges after New, a .thp or .thpx load and a successful save sets the baseline that the
 * unsaved-changes prompt compares against.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ThopEasyPlus.BinaryFileHandlerWrapper;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.DataContext;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.MainWindow;
using ThopEasyPlus.Settings;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using CommonServiceLocator;
using ThopEasyPlusRes;
using ThopEasyPlus.Utilities;
using ThopEasyPlus.WpfHelpers;
using log4net;

namespace ThopEasyPlus.DataModel
{
    /// <summary>
    /// Implements IDataContext together with the registrar interfaces for the command data types
    /// listed. Once AddRegistrar has run in the constructor, the command handler calls the matching
    /// OnCanPerform, OnPrePerform, OnPerform and OnPostPerform overloads below on this object.
    /// </summary>
    public class DataContext : DataContextBase, IDataContext,
        ICommandPrePerformRegistrar<MainWindowClosingCommandData>,
        ICommandPrePerformRegistrar<NewDocumentCommandData>,
        ICommandPerformRegistrar<SaveDocumentCommandData>,
        ICommandPostPerformRegistrar<NewDocumentCommandData>,
        ICommandPerformRegistrar<NewDocumentCommandData>,
        ICommandPerformRegistrar<SaveAsDocumentCommandData>,
        ICommandPostPerformRegistrar<SaveDocumentCommandData>,
        ICommandCanPerformRegistrar<SaveDocumentCommandData>
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ICommandHandler commandHandler;
        private readonly IUserNotification userNotification;
        private readonly ISaveAsDocumentCommand saveAsDocumentCommand;
        private readonly ISaveDocumentCommand saveDocumentCommand;
        /// <summary>
        /// The model that owns every table. It is created once and later cleared rather than
        /// replaced, so the event handlers attached in the constructor stay attached across New,
        /// Load and failed loads.
        /// </summary>
        private readonly DataModel dataModel;

        /// <summary>
        /// The converter and the unit are fixed at construction. Pressure values in set-pressure
        /// event texts use this unit, so a unit changed later in the settings only affects a
        /// DataContext created afterwards.
        /// </summary>
        private readonly KiloPascalToPressureUnitConverter kiloPascalToPressureUnitConverter;
        private readonly PressureUnit pressureUnit;

        /// <summary>
        /// Set by OnDataTableOnRowChanging for a Change action and read by OnDataTableOnRowChanged,
        /// which then resets it to null. This passes the column captured in the Changing event on
        /// to the Changed notifications. It relies on the two events for one edit arriving in that
        /// order, with no other change in between.
        /// </summary>
        private string lastChangedColumnName;
        /// <summary>
        /// Path of the current document. Null or empty means the document was never saved or
        /// loaded, and then SaveData and CheckForUnsavedChanges go through Save As instead of
        /// writing directly.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Chooses the branch in the private LoadData. In SaveData only Thpx allows writing
        /// straight to filePath; every other type goes through Save As.
        /// </summary>
        private FileType fileType;

        /// <summary>
        /// The Save and Save As commands are kept so that CheckForUnsavedChanges and SaveData can
        /// execute them directly and read their ExecuteSuccess.
        /// </summary>
        public DataContext(ICommandHandler commandHandler, IUserNotification userNotification, ISaveAsDocumentCommand saveAsDocumentCommand, ISaveDocumentCommand saveDocumentCommand)
        {
            this.commandHandler = commandHandler;
            this.userNotification = userNotification;
            this.saveAsDocumentCommand = saveAsDocumentCommand;
            this.saveDocumentCommand = saveDocumentCommand;

            // retrieve application running mode.
            ApplicationRunningMode = Utilities.Util.GetApplicationRunningMode();

            // From here on the command handler routes the New, Save, Save As and
            // main-window-closing commands to the callbacks in this class.
            commandHandler.AddRegistrar(this);

            kiloPascalToPressureUnitConverter = new KiloPascalToPressureUnitConverter();
            pressureUnit = SettingsReader.GetSavedPressureUnitOrDefault();

            // just check for unknown errors while reading
            try
            {
                // The returned directory is discarded. The call only puts a settings read failure
                // in the log, and the exception is swallowed so construction continues.
                SettingsReader.GetSavedTherapyLogDirectoryOrDefault();
            }
            catch (Exception e)
            {
                Log.ErrorFormat("SettingsReader threw an exception in DataContext construction: {0}", e);
            }

            dataModel = new DataModel();
            // Every table gets the same five handlers. The handlers tell the tables apart by the
            // sender's or the row's interfaces, not by which table raised the event.
            foreach (DataTable dataTable in dataModel.Tables)
            {
                dataTable.RowChanging += OnDataTableOnRowChanging;
                dataTable.RowChanged += OnDataTableOnRowChanged;
                dataTable.RowDeleting += OnDataTableOnRowDeleting;
                dataTable.RowDeleted += OnDataTableOnRowDeleted;
                dataTable.TableClearing += OnDataTableOnTableClearing;
            }
        }

        // Interface properties
        public ITherapyTable TherapyTable
        {
            get { return dataModel.TherapyData; }
        }

        public IEventTable EventTable
        {
            get
            {
                // Mode is written on every access, so the table follows ApplicationRunningMode
                // even if that property is changed after construction.
                IEventTable eventTable = dataModel.EventData;
                // set ApplicationDataMode in this table for DataTable
                eventTable.Mode = ApplicationRunningMode;
                return eventTable;
            }
        }
        public IFlowTable FlowTable
        {
            get { return dataModel.FlowData; }
        }

        public IFluidTable FluidTable
        {
            get { return dataModel.FluidData; }
        }

        public IMeasuredPressureTable MeasuredPressureTable
        {
            get { return dataModel.MeasuredPressureData; }
        }

        public IPresetPressureTable PresetPressureTable
        {
            get { return dataModel.PresetPressureData; }
        }
        public ApplicationRunningMode ApplicationRunningMode { get; set; }

        public IFileVersionInformationData FileVersionInformationData
        {
            get
            {
                // Creates the single version row on demand. If the model has none, a row is added
                // and filled with the running application's name, versions, language and mode.
                // Because a row is added, the model reports changes until the next AcceptChanges.
                // After ReadXml of a file without this row, the getter supplies one that carries
                // the current DataModelVersion.
                DataModel.FileVersionInformationRow fileVersionInformationRow = dataModel.FileVersionInformation.FirstOrDefault();
                if ( fileVersionInformationRow == null )
                {
                    fileVersionInformationRow = dataModel.FileVersionInformation.NewFileVersionInformationRow();
                    dataModel.FileVersionInformation.AddFileVersionInformationRow( fileVersionInformationRow );
                    fileVersionInformationRow.ApplicationName = Constants.ProgramNameInternal;
                    fileVersionInformationRow.ApplicationVersion = Help.VersionInfoProvider.ApplicationVersion;
                    fileVersionInformationRow.DataModelVersion = Constants.DataModelVersion;
                    fileVersionInformationRow.PlatformVersion = Help.VersionInfoProvider.PlatformVersion;
                    fileVersionInformationRow.PlatformLanguage = Help.VersionInfoProvider.PlatformLanguage;
                    fileVersionInformationRow.ApplicationMode = ApplicationRunningMode.ToString();
                }
                return fileVersionInformationRow;
            }
        }

        public bool IsEmpty
        {
            // TherapyTable is not part of the test, so a new document holding only its default
            // therapy row still counts as empty.
            get { return this.EventTable.IsEmpty() && this.FlowTable.IsEmpty() && this.FluidTable.IsEmpty() && this.MeasuredPressureTable.IsEmpty() && this.PresetPressureTable.IsEmpty(); }
        }

        public string InitialFilePath { get; set; }

        public TimeSpan UtcOffset
        {
            // The offset is taken at the moment of the call, not at the time of any logged sample.
            // For example, a load under UTC+2 daylight time shifts every log entry by two hours,
            // including entries recorded in winter.
            get { return TimeZoneInfo.Local.GetUtcOffset(DateTime.Now); }
        }

        // Command handling
        public bool OnCanPerform(SaveDocumentCommandData commandData, object commandParameter)
        {
            // Save is enabled only while the model holds added, modified or deleted rows.
            return dataModel.HasChanges();
        }

        public bool OnPrePerform(MainWindowClosingCommandData commandData, object commandParameter, bool commandPrePerformSuccess)
        {
            // A false result comes from Cancel, or from Yes followed by a save that failed or was
            // cancelled. The CancelEventArgs passed as the parameter, if there is one, is then
            // cancelled so the window stays open.
            bool success = CheckForUnsavedChanges();
            if (!success)
            {
                var cancelEventArgs = commandParameter as System.ComponentModel.CancelEventArgs;
                if (cancelEventArgs != null)
                {
                    cancelEventArgs.Cancel = true;
                }
            }
            return success;
        }

        public bool OnPrePerform(NewDocumentCommandData commandData, object commandParameter, bool commandPrePerformSuccess)
        {
            // The result is returned to the command handler. OnPerform below only clears the model
            // when the success flag it receives is true.
            bool success = CheckForUnsavedChanges();
            return success;
        }

        public bool OnPerform(NewDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool success = commandPerformSuccess;
            if (success)
            {
                // Clear, add one ThopazPlus therapy row, then AcceptChanges. The new document has
                // its default row but no pending changes, so closing it at once does not prompt.
                dataModel.Clear();
                var therapyData = this.TherapyTable.CreateTherapy();
                therapyData.TherapyType = PumpType.ThopazPlus;
                this.TherapyTable.AddTherapy(therapyData);
                dataModel.AcceptChanges();
            }
            return success;
        }

        public bool OnPerform(SaveAsDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool success = commandPerformSuccess;
            if (success)
            {
                // The path and type chosen for Save As become the document's own, so a later plain
                // Save writes to this path if the type is Thpx. Both stay set even if the write
                // below fails.
                filePath = commandData.FilePath;
                fileType = commandData.FileType;
                success = SaveData();
                if (success)
                {
                    // As after Save, the saved document no longer counts as changed.
                    dataModel.AcceptChanges();
                }
            }
            return success;
        }

        public bool OnPerform(SaveDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // The incoming success flag is not checked here. OnPostPerform accepts the changes
            // only when the command as a whole reports success.
            return SaveData();
        }

        public void OnPostPerform(NewDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // With the path cleared, the next Save or a Yes answer to the unsaved-changes prompt
            // opens Save As.
            filePath = string.Empty;
        }

        public void OnPostPerform(SaveDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            // Only a successful Save resets the baseline; after a failed save the changes stay
            // pending.
            if (commandPerformSuccess)
            {
                dataModel.AcceptChanges();
            }
        }

        // DataTable event handling
        private void OnDataTableOnTableClearing(object sender, DataTableClearEventArgs dataTableClearEventArgs)
        {
            // The untyped notification is raised first, before the null check. After that, a typed
            // notification is raised for each table interface the sender's class implements. A
            // sender that is not a DataTable ends in an exception.
            var dataTable = sender as DataTable;
            this.NotifyDataTableCleared(dataTable);
            if ( dataTable != null )
            {
                // GetInterfaces lists every interface of the concrete type, inherited ones
                // included. Each entry matches at most one branch, so a table implementing two of
                // these interfaces raises both typed notifications.
                foreach ( Type inter in dataTable.GetType().GetInterfaces() )
                {
                    if ( inter == typeof( IFlowTable ) )
                        NotifyDataTableCleared(dataTable as IFlowTable);
                    else if ( inter == typeof(IMeasuredPressureTable) )
                        NotifyDataTableCleared(dataTable as IMeasuredPressureTable);
                    else if ( inter == typeof(IPresetPressureTable) )
                        NotifyDataTableCleared(dataTable as IPresetPressureTable);
                    else if ( inter == typeof(IEventTable) )
                        NotifyDataTableCleared(dataTable as IEventTable);
                    else if ( inter == typeof(IFluidTable) )
                        NotifyDataTableCleared(dataTable as IFluidTable);
                    else if ( inter == typeof(ITherapyTable) )
                        NotifyDataTableCleared(dataTable as ITherapyTable);
                }
            }
            else
            {
                throw new Exception("DataTable is null.");
            }
        }

        private void OnDataTableOnRowChanging(object sender, DataRowChangeEventArgs dataRowChangeEventArgs)
        {
            // Only Add, Change and Delete are passed on. Other actions, such as Commit raised by
            // AcceptChanges, produce no notification here.
            switch (dataRowChangeEventArgs.Action)
            {
                case DataRowAction.Add:
                    // Generic notification first, then the typed ones for each matching row
                    // interface. Every row handler in this class follows the same order.
                    NotifyDataAdding(dataRowChangeEventArgs.Row);
                    foreach (Type inter in dataRowChangeEventArgs.Row.GetType().GetInterfaces())
                    {
                        if ( inter == typeof( IFlowData ) )
                            NotifyDataAdding(dataRowChangeEventArgs.Row as IFlowData);
                        else if ( inter == typeof(IMeasuredPressureData) )
                            NotifyDataAdding(dataRowChangeEventArgs.Row as IMeasuredPressureData);
                        else if ( inter == typeof(IPresetPressureData) )
                            NotifyDataAdding(dataRowChangeEventArgs.Row as IPresetPressureData);
                        else if ( inter == typeof(IEventData) )
                            NotifyDataAdding(dataRowChangeEventArgs.Row as IEventData);
                        else if ( inter == typeof(IFluidData) )
                            NotifyDataAdding(dataRowChangeEventArgs.Row as IFluidData);
                        else if ( inter == typeof(ITherapyData) )
                            NotifyDataAdding(dataRowChangeEventArgs.Row as ITherapyData);
                    }
                    break;
                case DataRowAction.Change:
                    // The column name is captured in the Changing event and stored.
                    // OnDataTableOnRowChanged reuses the stored value instead of computing it
                    // again.
                    lastChangedColumnName = dataRowChangeEventArgs.Row.GetLastChangedColumnName();
                    NotifyDataChanging(dataRowChangeEventArgs.Row, lastChangedColumnName);
                    foreach (Type inter in dataRowChangeEventArgs.Row.GetType().GetInterfaces())
                    {
                        if ( inter == typeof( IFlowData ) )
                            NotifyDataChanging(dataRowChangeEventArgs.Row as IFlowData, lastChangedColumnName);
                        else if ( inter == typeof(IMeasuredPressureData) )
                            NotifyDataChanging(dataRowChangeEventArgs.Row as IMeasuredPressureData, lastChangedColumnName);
                        else if ( inter == typeof(IPresetPressureData) )
                            NotifyDataChanging(dataRowChangeEventArgs.Row as IPresetPressureData, lastChangedColumnName);
                        else if ( inter == typeof(IEventData) )
                            NotifyDataChanging(dataRowChangeEventArgs.Row as IEventData, lastChangedColumnName);
                        else if ( inter == typeof(IFluidData) )
                            NotifyDataChanging(dataRowChangeEventArgs.Row as IFluidData, lastChangedColumnName);
                        else if ( inter == typeof(ITherapyData) )
                            NotifyDataChanging(dataRowChangeEventArgs.Row as ITherapyData, lastChangedColumnName);
                    }
                    break;
                case DataRowAction.Delete:
                    NotifyDataDeleting(dataRowChangeEventArgs.Row);
                    foreach (Type inter in dataRowChangeEventArgs.Row.GetType().GetInterfaces())
                    {
                        if ( inter == typeof( IFlowData ) )
                            NotifyDataDeleting(dataRowChangeEventArgs.Row as IFlowData);
                        else if ( inter == typeof(IMeasuredPressureData) )
                            NotifyDataDeleting(dataRowChangeEventArgs.Row as IMeasuredPressureData);
                        else if ( inter == typeof(IPresetPressureData) )
                            NotifyDataDeleting(dataRowChangeEventArgs.Row as IPresetPressureData);
                        else if ( inter == typeof(IEventData) )
                            NotifyDataDeleting(dataRowChangeEventArgs.Row as IEventData);
                        else if ( inter == typeof(IFluidData) )
                            NotifyDataDeleting(dataRowChangeEventArgs.Row as IFluidData);
                        else if ( inter == typeof(ITherapyData) )
                            NotifyDataDeleting(dataRowChangeEventArgs.Row as ITherapyData);
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirrors OnDataTableOnRowChanging for the events raised after the row change has been
        /// applied, with the same generic-then-typed order.
        /// </summary>
        private void OnDataTableOnRowChanged(object sender, DataRowChangeEventArgs dataRowChangeEventArgs)
        {
            switch ( dataRowChangeEventArgs.Action )
            {
                case DataRowAction.Add:
                    this.NotifyDataAdded(dataRowChangeEventArgs.Row);
                    foreach (Type inter in dataRowChangeEventArgs.Row.GetType().GetInterfaces())
                    {
                        if (inter == typeof(IFlowData))
                            NotifyDataAdded(dataRowChangeEventArgs.Row as IFlowData);
                        else if ( inter == typeof(IMeasuredPressureData) )
                            NotifyDataAdded(dataRowChangeEventArgs.Row as IMeasuredPressureData);
                        else if ( inter == typeof(IPresetPressureData) )
                            NotifyDataAdded(dataRowChangeEventArgs.Row as IPresetPressureData);
                        else if ( inter == typeof(IEventData) )
                            NotifyDataAdded(dataRowChangeEventArgs.Row as IEventData);
                        else if ( inter == typeof(IFluidData) )
                            NotifyDataAdded(dataRowChangeEventArgs.Row as IFluidData);
                        else if ( inter == typeof(ITherapyData) )
                            NotifyDataAdded(dataRowChangeEventArgs.Row as ITherapyData);
                    }
                    break;
                case DataRowAction.Change:
                    // Uses the column name stored by the Changing event of the same edit.
                    this.NotifyDataChanged(dataRowChangeEventArgs.Row, lastChangedColumnName);
                    foreach ( Type inter in dataRowChangeEventArgs.Row.GetType().GetInterfaces() )
                    {
                        if (inter == typeof(IFlowData))
                            NotifyDataChanged(dataRowChangeEventArgs.Row as IFlowData, lastChangedColumnName);
                        else if ( inter == typeof(IMeasuredPressureData) )
                            NotifyDataChanged(dataRowChangeEventArgs.Row as IMeasuredPressureData, lastChangedColumnName);
                        else if ( inter == typeof(IPresetPressureData) )
                            NotifyDataChanged(dataRowChangeEventArgs.Row as IPresetPressureData, lastChangedColumnName);
                        else if ( inter == typeof(IEventData) )
                            NotifyDataChanged(dataRowChangeEventArgs.Row as IEventData, lastChangedColumnName);
                        else if ( inter == typeof(IFluidData) )
                            NotifyDataChanged(dataRowChangeEventArgs.Row as IFluidData, lastChangedColumnName);
                        else if ( inter == typeof(ITherapyData) )
                            NotifyDataChanged(dataRowChangeEventArgs.Row as ITherapyData, lastChangedColumnName);
                    }
                    // Reset so that a Changed event with no Changing event before it does not pass
                    // on a stale column name.
                    lastChangedColumnName = null;
                    break;
                case DataRowAction.Delete:
                    this.NotifyDataDeleted(dataRowChangeEventArgs.Row);
                    foreach (Type inter in dataRowChangeEventArgs.Row.GetType().GetInterfaces())
                    {
                        if (inter == typeof(IFlowData))
                            NotifyDataDeleted(dataRowChangeEventArgs.Row as IFlowData);
                        else if ( inter == typeof(IMeasuredPressureData) )
                            NotifyDataDeleted(dataRowChangeEventArgs.Row as IMeasuredPressureData);
                        else if ( inter == typeof(IPresetPressureData) )
                            NotifyDataDeleted(dataRowChangeEventArgs.Row as IPresetPressureData);
                        else if ( inter == typeof(IEventData) )
                            NotifyDataDeleted(dataRowChangeEventArgs.Row as IEventData);
                        else if ( inter == typeof(IFluidData) )
                            NotifyDataDeleted(dataRowChangeEventArgs.Row as IFluidData);
                        else if ( inter == typeof(ITherapyData) )
                            NotifyDataDeleted(dataRowChangeEventArgs.Row as ITherapyData);
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles the table's RowDeleting event with the same generic-then-typed sequence used for
        /// a Delete action in OnDataTableOnRowChanging.
        /// </summary>
        private void OnDataTableOnRowDeleting(object sender, DataRowChangeEventArgs dataRowChangeEventArgs)
        {
            NotifyDataDeleting(dataRowChangeEventArgs.Row);
            foreach (Type inter in dataRowChangeEventArgs.Row.GetType().GetInterfaces())
            {
                if (inter == typeof(IFlowData))
                    NotifyDataDeleting(dataRowChangeEventArgs.Row as IFlowData);
                else if ( inter == typeof(IMeasuredPressureData) )
                    NotifyDataDeleting(dataRowChangeEventArgs.Row as IMeasuredPressureData);
                else if ( inter == typeof(IPresetPressureData) )
                    NotifyDataDeleting(dataRowChangeEventArgs.Row as IPresetPressureData);
                else if ( inter == typeof(IEventData) )
                    NotifyDataDeleting(dataRowChangeEventArgs.Row as IEventData);
                else if ( inter == typeof(IFluidData) )
                    NotifyDataDeleting(dataRowChangeEventArgs.Row as IFluidData);
                else if ( inter == typeof(ITherapyData) )
                    NotifyDataDeleting(dataRowChangeEventArgs.Row as ITherapyData);
            }

        }

        /// <summary>
        /// Handles RowDeleted, raised once the deletion has taken place, with the same
        /// generic-then-typed order of notifications.
        /// </summary>
        private void OnDataTableOnRowDeleted(object sender, DataRowChangeEventArgs dataRowChangeEventArgs)
        {
            NotifyDataDeleted(dataRowChangeEventArgs.Row);
            foreach (Type inter in dataRowChangeEventArgs.Row.GetType().GetInterfaces())
            {
                if (inter == typeof(IFlowData))
                    NotifyDataDeleted(dataRowChangeEventArgs.Row as IFlowData);
                else if ( inter == typeof(IMeasuredPressureData) )
                    NotifyDataDeleted(dataRowChangeEventArgs.Row as IMeasuredPressureData);
                else if ( inter == typeof(IPresetPressureData) )
                    NotifyDataDeleted(dataRowChangeEventArgs.Row as IPresetPressureData);
                else if ( inter == typeof(IEventData) )
                    NotifyDataDeleted(dataRowChangeEventArgs.Row as IEventData);
                else if ( inter == typeof(IFluidData) )
                    NotifyDataDeleted(dataRowChangeEventArgs.Row as IFluidData);
                else if ( inter == typeof(ITherapyData) )
                    NotifyDataDeleted(dataRowChangeEventArgs.Row as ITherapyData);
            }
        }

        // Interface methods
        public DateTime GetLatestDate(bool ignoreEvents)
        {
            // Starts at MinValue and only moves forward. If the four sources are all empty, or
            // only events exist and ignoreEvents is true, MinValue is returned. Preset pressure
            // rows are not consulted. Example: latest flow at 10:00, fluid at 10:05 and event at
            // 10:07 gives 10:07, or 10:05 with ignoreEvents.
            DateTime lastTimeStamp = DateTime.MinValue;

            if (this.FlowTable.FlowData.Any())
            {
                var flowTs = this.FlowTable.FlowData.Max(x => x.TimeStamp);
                lastTimeStamp = flowTs > lastTimeStamp ? flowTs : lastTimeStamp;
            }

            if (this.FluidTable.FluidData.Any())
            {
                var fluidTs = this.FluidTable.FluidData.Max(x => x.TimeStamp);
                lastTimeStamp = fluidTs > lastTimeStamp ? fluidTs : lastTimeStamp;
            }

            if (this.MeasuredPressureTable.MeasuredPressureData.Any())
            {
                var pressureTs = this.MeasuredPressureTable.MeasuredPressureData.Max(x => x.TimeStamp);
                lastTimeStamp = pressureTs > lastTimeStamp ? pressureTs : lastTimeStamp;
            }

            // Any() still runs when events are ignored; the flag only skips the Max.
            if (this.EventTable.EventData.Any() && !ignoreEvents)
            {
                var eventTs = this.EventTable.EventData.Max(x => x.TimeStamp);
                lastTimeStamp = eventTs > lastTimeStamp ? eventTs : lastTimeStamp;
            }
            return lastTimeStamp;
        }

        public DateTime GetEarliestDate(bool ignoreEvents)
        {
            // Mirror of GetLatestDate. With no qualifying data the result is DateTime.MaxValue,
            // and preset pressure rows are not consulted here either.
            DateTime earliestTimeStamp = DateTime.MaxValue;

            if (this.FlowTable.FlowData.Any())
            {
                var flowTs = this.FlowTable.FlowData.Min(x => x.TimeStamp);
                earliestTimeStamp = flowTs < earliestTimeStamp ? flowTs : earliestTimeStamp;
            }

            if (this.FluidTable.FluidData.Any())
            {
                var fluidTs = this.FluidTable.FluidData.Min(x => x.TimeStamp);
                earliestTimeStamp = fluidTs < earliestTimeStamp ? fluidTs : earliestTimeStamp;
            }

            if (this.MeasuredPressureTable.MeasuredPressureData.Any())
            {
                var pressureTs = this.MeasuredPressureTable.MeasuredPressureData.Min(x => x.TimeStamp);
                earliestTimeStamp = pressureTs < earliestTimeStamp ? pressureTs : earliestTimeStamp;
            }

            if (this.EventTable.EventData.Any() && !ignoreEvents)
            {
                var eventTs = this.EventTable.EventData.Min(x => x.TimeStamp);
                earliestTimeStamp = eventTs < earliestTimeStamp ? eventTs : earliestTimeStamp;
            }
            return earliestTimeStamp;
        }

        public void AcceptUnsavedChanges()
        {
            // Makes the current contents the new baseline, so HasChanges turns false and the
            // unsaved-changes prompt is skipped until the next edit.
            dataModel.AcceptChanges();
        }

        public bool CheckForUnsavedChanges()
        {
            // With no pending changes the user is not asked and the method returns true.
            bool success = true;
            if (dataModel.HasChanges())
            {
                var msgBoxResult = userNotification.NotifyUser(
                                                               DataContextRes.UnsavedDataMessage,
                                                               DataContextRes.UnsavedDataCaption,
                                                               System.Windows.MessageBoxButton.YesNoCancel);

                switch (msgBoxResult)
                {
                    // Cancel, or Yes with a save that is cancelled or fails, aborts the caller's
                    // action. No returns true without saving, so the changes are discarded by
                    // whatever follows.
                    case System.Windows.MessageBoxResult.Cancel:
                        success = false;
                        break;
                    case System.Windows.MessageBoxResult.Yes:
                        // Without a path a plain Save has nowhere to write, so Save As runs and
                        // its ExecuteSuccess becomes the answer.
                        if (string.IsNullOrEmpty(filePath))
                        {
                            saveAsDocumentCommand.Execute( null );
                            success = saveAsDocumentCommand.CommandData.ExecuteSuccess;
                        }
                        else
                        {
                            saveDocumentCommand.Execute(null);
                            success = saveDocumentCommand.CommandData.ExecuteSuccess;
                        }
                        break;
                }
            }
            return success;
        }

        public bool LoadData(string inputFilePath, FileType inputFileType)
        {
            // The fields are set first because the parameterless LoadData reads them. They stay
            // set after a failed load.
            filePath = inputFilePath;
            fileType = inputFileType;
            var success = this.LoadData();
            Log.DebugFormat("Loading data to DataContext returns with {0}", success);
            return success;
        }

        // Private methods
        private bool SaveData()
        {
            var success = false;

            // Reading the property makes sure the version row exists before WriteXml, so it is
            // written with the data.
            var fileVersionInformationRow = FileVersionInformationData;

            // A document without a path, or one opened from any file other than .thpx, always goes
            // through Save As. A log, pump or .thp file is therefore never overwritten with XML.
            if (string.IsNullOrEmpty(filePath) || fileType != FileType.Thpx)
            {
                saveAsDocumentCommand.Execute( null );
                success = saveAsDocumentCommand.CommandData.ExecuteSuccess;
            }
            else
            {
                try
                {
                    Log.Debug("DataFormat being saved:");
                    Log.DebugFormat("ApplicationName: {0}", FileVersionInformationData.ApplicationName);
                    Log.DebugFormat("ApplicationVersion: {0}", FileVersionInformationData.ApplicationVersion);
                    Log.DebugFormat("DataModelVersion: {0}", FileVersionInformationData.DataModelVersion);
                    Log.DebugFormat("PlatformLanguage: {0}", FileVersionInformationData.PlatformLanguage);
                    Log.DebugFormat("PlatformVersion: {0}", FileVersionInformationData.PlatformVersion);
                    // WriteXml writes the whole model to filePath. Any exception is logged and
                    // turns into a false result instead of propagating to the command.
                    dataModel.WriteXml(filePath);
                    success = true;
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Unexpected Exception during save occurred: {0}", ex);
                }
            }

            return success;
        }

        private void LoadTherapyLogData(ITherapyLogFile therapyLogFile)
        {
            // Only the first therapy row is filled; LoadData adds that row just before calling
            // this method. Its date is the time of the load, not the time of the log.
            var therapyData = this.TherapyTable.Therapies.FirstOrDefault();
            if ( therapyData != null )
            {
                therapyData.SerialNumber = therapyLogFile.SerialNumber;
                therapyData.TherapyNumber = therapyLogFile.TherapyNumber;
                therapyData.TherapyType = therapyLogFile.Pump;
                var now = DateTime.Now;
                // Format examples: a load at local UTC+2 ends with (UTC +2), at UTC-5 with (UTC
                // -5) and at UTC with (UTC 0). Only whole hours are shown, so a UTC+5:30 offset
                // appears as +5.
                therapyData.Date = String.Format( "{0} {1}\n(UTC {2:+#;-#;0})", now.ToShortDateString(), now.ToShortTimeString(), UtcOffset.Hours );
            }
            // Chunks are processed in file order. The duplicate checks below compare against rows
            // added by earlier chunks of the same file.
            for ( int i = 0; i < therapyLogFile.LogContainer.Count; i++ )
            {
                var logChunk = therapyLogFile.LogContainer[i];

                try
                {
                    // The header time is an epoch value converted to UTC. A timestamp in the
                    // future is only logged; the chunk is still imported.
                    var utcTime = logChunk.Header.Time.EpochToDateTime();
                    if ( utcTime > DateTime.UtcNow )
                    {
                        Log.WarnFormat("Timestamp in Future: {0}", utcTime );
                    }
                    // Every sample is stored in local time, using the single offset returned by
                    // UtcOffset.
                    var time = utcTime + UtcOffset;
                    // This count only goes into the debug log; it does not stop the event from
                    // being added.
                    var existingEventList = this.EventTable.EventData.Where(x => x.TimeStamp.Equals(utcTime)).ToList();
                    if (existingEventList.Count > 0)
                    {
                        Log.DebugFormat("DataTable has already {1} values with Timestamp:0x{0:X} ", utcTime.Ticks, existingEventList.Count);
                    }

                    // ThopazPlus chunks fill four tables: flow, preset pressure, measured pressure
                    // and fluid, all with the same local timestamp.
                    if (logChunk.Header.Signature == (uint)ZaldabexLogChunk.SignatureThopazPlusLog)
                    {
                        List<IFlowData> existingFlowList = this.FlowTable.FlowData.Where(x => x.TimeStamp.Equals(time)).ToList();
                        // The chunk is skipped when a flow row already exists at the same local
                        // time. Repeated chunks in a file therefore add no second sample to any of
                        // the tables.
                        if ( existingFlowList.Count == 0 )
                        {
                            IFlowData flowData = this.FlowTable.CreateFlowData();
                            flowData.FlowData = logChunk.Data.LogAData.Flow.Avg;
                            flowData.TimeStamp = time;
                            this.FlowTable.AddFlowData( flowData );

                            var prsData = this.PresetPressureTable.CreatePresetPressureData();
                            prsData.PressureData = logChunk.Data.LogAData.SetNegativePressure;
                            prsData.TimeStamp = time;
                            this.PresetPressureTable.AddPresetPressureData( prsData );

                            var mPrsData = this.MeasuredPressureTable.CreateMeasuredPressureData();
                            mPrsData.PressureData = logChunk.Data.LogAData.NegativePressure.Avg;
                            mPrsData.TimeStamp = time;
                            this.MeasuredPressureTable.AddMeasuredPressureData( mPrsData );

                            var fldData = this.FluidTable.CreateFluidData();
                            fldData.FluidData = logChunk.Data.LogAData.FluidAmount;
                            fldData.TimeStamp = time;
                            this.FluidTable.AddFluidData( fldData );
                        }
                    }
                    else if (logChunk.Header.Signature == (uint)ZaldabexLogChunk.SignatureThopazLog)
                    {
                        // Thopaz chunks carry no fluid amount, so only three tables get a row. The
                        // duplicate check works as in the ThopazPlus branch.
                        List<IFlowData> existingFlowList = this.FlowTable.FlowData.Where(x => x.TimeStamp.Equals(time)).ToList();
                        if ( existingFlowList.Count == 0 )
                        {
                            IFlowData flowData = this.FlowTable.CreateFlowData();
                            flowData.FlowData = logChunk.Data.LogDData.Flow.Avg;
                            flowData.TimeStamp = time;
                            this.FlowTable.AddFlowData( flowData );

                            var mPrsData = this.MeasuredPressureTable.CreateMeasuredPressureData();
                            mPrsData.PressureData = logChunk.Data.LogDData.NegativePressure.Avg;
                            mPrsData.TimeStamp = time;
                            this.MeasuredPressureTable.AddMeasuredPressureData( mPrsData );

                            var prsData = this.PresetPressureTable.CreatePresetPressureData();
                            prsData.PressureData = logChunk.Data.LogDData.SetNegativePressure;
                            prsData.TimeStamp = time;
                            this.PresetPressureTable.AddPresetPressureData( prsData );
                        }
                    }
                    else if (logChunk.Header.Signature == (uint)ZaldabexLogChunk.SignatureEventPart)
                    {
                        // Events are not checked for duplicates. The chunk's error code is stored
                        // first and may be replaced in ProcessEventData. The text 'Undefined
                        // Event!' remains only where no description is found, as for EV_MSG or
                        // EV_INFO without a matching resource.
                        var eventData = this.EventTable.CreateEventData();
                        eventData.EventCode = (ushort)logChunk.Data.EventData.ErrorCode;
                        eventData.TimeStamp = time;
                        eventData.EventDescription = "Undefined Event!";
                        // In development mode every event is processed. Otherwise only events
                        // passing EventFilter reach the table, and the rest are just logged by name.
                        if ( ApplicationRunningMode == ApplicationRunningMode.DevelopmentMode || EventFilter.IsVisibleInReleaseMode( logChunk ) )
                        {
                            // ProcessEventData adds the row to the table itself. An unknown event
                            // kind throws NotSupportedException there, which this loop does not
                            // catch, so it aborts the whole load.
                            ProcessEventData( logChunk, eventData );
                        }
                        else
                        {
                            // Events that are filtered out are logged with their enum name and
                            // their UTC ticks in hexadecimal.
                            Log.DebugFormat( "The Event {0} was not added to the ViewModel. Timestamp:0x{1:X}",
                                             Enum.GetName(
                                                 typeof (ZaldabexEvents.EventCodes), logChunk.Data.EventData.Event ), utcTime.Ticks );
                        }
                    }
                }
                catch (TherapyLogFileException ex)
                {
                    // Only TherapyLogFileException is absorbed per chunk. The faulty chunk is
                    // logged and the loop continues with the next one.
                    Log.Error(ex);
                }
            }

            // warning handling
            int mpdCount = MeasuredPressureTable.MeasuredPressureData.Count();
            // Too few measured points only produce a log entry; the import itself still counts as
            // successful.
            if ( mpdCount < Constants.MinimumMeasuredPressurePoints )
            {
                Log.ErrorFormat( "{0} MeasuredPressureData points are too few to display!", mpdCount );
            }
        }

        private void ProcessEventData(ZaldabexLogChunk logChunk, IEventData eventData)
        {
            // The event kind comes from the Event field, while eventData.EventCode already holds
            // the chunk's ErrorCode, set by the caller.
            var eventCode = (ZaldabexEvents.EventCodes)logChunk.Data.EventData.Event;
            switch (eventCode)
            {
                case ZaldabexEvents.EventCodes.EV_START:
                    // Start, stop and set events store code 0, so the chunk's error code does not
                    // appear on them.
                    eventData.EventCode = 0;
                    eventData.ShortName = EventDataRes.TypeEvntStartShort;
                    eventData.EventDescription = EventDataRes.DescriptionEvntStart;
                    this.EventTable.AddEventData(eventData);
                    break;
                case ZaldabexEvents.EventCodes.EV_STOP:
                    eventData.EventCode = 0;
                    eventData.ShortName = EventDataRes.TypeEvntStopShort;
                    eventData.EventDescription = EventDataRes.DescriptionEvntStop;
                    this.EventTable.AddEventData(eventData);
                    break;
                case ZaldabexEvents.EventCodes.EV_SET:
                     eventData.EventCode = 0;
                     eventData.ShortName = EventDataRes.TypeEvntSetShort;
                     // The set pressure in the chunk is taken as kPa and converted to the unit
                     // read from settings in the constructor. The converted value and the unit are
                     // then both inserted into the resource text.
                     eventData.EventDescription = String.Format(EventDataRes.DescriptionEvntSet,
                         kiloPascalToPressureUnitConverter.Convert( logChunk.Data.EventData.SetNegativePressure, pressureUnit ),
                         pressureUnit           );
                     this.EventTable.AddEventData(eventData);
                     break;
                case ZaldabexEvents.EventCodes.EV_MSG:
                     // The resource key is 'Description' followed by the code, so code 42 looks up
                     // Description42. If the key is missing, the placeholder description stays and
                     // an error is logged.
                     string resourceString = EventDataRes.ResourceManager.GetString( "Description" + eventData.EventCode );
                     if (resourceString != null)
                         eventData.EventDescription = resourceString;
                     else
                        Log.ErrorFormat("No Description found to event {0}", eventData.EventCode);

                     // The warning test runs before the alarm test, so a code matching both is
                     // labelled as a warning. Codes matching neither test are labelled as
                     // internal.
                     if ( ZaldabexErrors.DisplayTypeWarning(eventData.EventCode) )
                     {
                         eventData.ShortName = EventDataRes.TypeWarnShort + " " + eventData.EventCode;
                     }
                     else if (ZaldabexErrors.DisplayTypeAlarm(eventData.EventCode))
                     {
                        eventData.ShortName = EventDataRes.TypeAlarmShort + " " + eventData.EventCode;
                     }
                     else
                     {
                        eventData.ShortName = EventDataRes.TypeInternalShort + " " + eventData.EventCode;
                     }

                     this.EventTable.AddEventData(eventData);
                     break;
                case ZaldabexEvents.EventCodes.EV_CLR:
                     // Clear events keep the chunk's code and show it in both the short name and
                     // the description.
                     eventData.ShortName = EventDataRes.TypeEvntClrShort + " "+eventData.EventCode;
                     eventData.EventDescription = string.Format(EventDataRes.DescriptionEvntClr, eventData.EventCode);
                     this.EventTable.AddEventData(eventData);
                     break;
                case ZaldabexEvents.EventCodes.EV_CHARGE:
                    eventData.ShortName = EventDataRes.TypeEvntChargeShort;
                    // Battery voltage, charge and device temperature are taken from the chunk
                    // tail, not from the event data.
                    eventData.EventDescription = String.Format(EventDataRes.DescriptionEvntCharge,
                                                               logChunk.Tail.UBat, logChunk.Tail.Charge,
                                                               logChunk.Tail.TempDev);
                    this.EventTable.AddEventData(eventData);
                    break;
                case ZaldabexEvents.EventCodes.EV_FLUSH:
                    eventData.ShortName = EventDataRes.TypeEvntFlushShort;
                    eventData.EventDescription = EventDataRes.DescriptionEvntFlush;
                    this.EventTable.AddEventData(eventData);
                    break;
                case ZaldabexEvents.EventCodes.EV_INFO:
                    eventData.ShortName = EventDataRes.TypeEvntInfoShort + " " + eventData.EventCode;
                    // Same lookup as for EV_MSG, but a missing resource is not logged and the
                    // placeholder description stays.
                    resourceString = EventDataRes.ResourceManager.GetString("Description" + eventData.EventCode);
                    if ( resourceString != null )
                        eventData.EventDescription = resourceString;
                    this.EventTable.AddEventData(eventData);
                    break;
                case ZaldabexEvents.EventCodes.EV_TEXT:
                    eventData.ShortName = EventDataRes.TypeEvntTextShort + " " + eventData.EventCode;
                    // The chunk's text payload is turned into a string and used as the
                    // description.
                    eventData.EventDescription = StructConverter.GetString(logChunk.Data.EventTextData);
                    this.EventTable.AddEventData(eventData);
                    break;
                case ZaldabexEvents.EventCodes.EV_NONE:
                    // An EV_NONE event is only logged; it is never added to the table.
                    eventData.ShortName = EventDataRes.TypeNoneShort;
                    eventData.EventDescription = EventDataRes.DescriptionNone;
                    Log.ErrorFormat("Undefined Event added: {0}:{1}", logChunk.Header.Time, eventData.EventDescription);
                    break;
                default:
                    eventData.ShortName = EventDataRes.TypeNoneShort;
                    eventData.EventDescription = EventDataRes.DescriptionNone;
                    // Any other event kind throws. The exception passes up through
                    // LoadTherapyLogData to the catch block in LoadData, which resets the
                    // document.
                    throw new NotSupportedException();
            }
        }

        private bool LoadData()
        {
            bool success = false;
            // The wait cursor covers the whole load. It is reset after the try/catch, so it is
            // reset after a failed load as well.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            try
            {
                // Clearing first means no rows of the previous document survive. The catch block
                // clears once more before it adds the default therapy row.
                dataModel.Clear();

                switch (fileType)
                {
                    case FileType.Log:
                    case FileType.pmp:
                        // The log file handler is fetched from the service locator at each load
                        // rather than passed to the constructor.
                        var therapyLogFileHandler = ServiceLocator.Current.GetInstance<ITherapyLogFileHandler>();
                        var therapyLogFile = therapyLogFileHandler.Load(filePath, ApplicationRunningMode);
                        // Going over the error limit only warns the user; the file is still
                        // imported.
                        if (therapyLogFile.GetErrorCount() > Constants.MaximumTherapyLogFileErrors)
                        {
                            Log.WarnFormat("File with {0} validation errors.", therapyLogFile.GetErrorCount());
                            userNotification.NotifyUser(DataContextRes.BrokenFileMessage,
                                                        DataContextRes.BrokenFileCaption,
                                                        System.Windows.MessageBoxButton.OK,
                                                        System.Windows.MessageBoxImage.Warning);
                        }
                        // The therapy row is added before LoadTherapyLogData, which fills serial
                        // number, therapy number and date on the first therapy row. No
                        // AcceptChanges follows in this branch, so the imported rows count as
                        // unsaved changes and Save is enabled.
                        var therapyData = this.TherapyTable.CreateTherapy();
                        therapyData.TherapyType = therapyLogFile.Pump;
                        this.TherapyTable.AddTherapy(therapyData);
                        this.LoadTherapyLogData(therapyLogFile);
                        break;
                    case FileType.Thp:
                    case FileType.Thpx:
                        if (fileType == FileType.Thp)
                        {
                            // A nonzero result from the binary loader skips the whole import.
                            // AcceptChanges still runs, leaving an empty model without a therapy
                            // row and a true result.
                            var loadResult = (new BinFileLoadThpFile()).Invoke(filePath);
                            if (loadResult == 0)
                            {
                                var getTherapyData = new BinFileGetTherapyData();
                                // The StringBuilder capacities size the output buffers handed to
                                // the binary reader call below, which fills them in place.
                                System.Text.StringBuilder date = new System.Text.StringBuilder(1024);
                                Int32 gender = new Int32();
                                System.Text.StringBuilder info = new System.Text.StringBuilder(4096);
                                System.Text.StringBuilder nameLast = new System.Text.StringBuilder(1024);
                                System.Text.StringBuilder nameFirst = new System.Text.StringBuilder(1024);
                                System.Text.StringBuilder unusedField = new System.Text.StringBuilder(1024);
                                System.Text.StringBuilder serialNumber = new System.Text.StringBuilder(1024);
                                System.Text.StringBuilder therapyNumber = new System.Text.StringBuilder(1024);
                                Int32 logEntries = new Int32();
                                var getTherapyDataResult = getTherapyData.Invoke(date, ref gender, info, nameLast, nameFirst,
                                                                               unusedField, serialNumber, therapyNumber,
                                                                               ref logEntries);
                                if (getTherapyDataResult == 0)
                                {
                                    var thpTherapyData = this.TherapyTable.CreateTherapy();
                                    thpTherapyData.FirstName = nameFirst.ToString();
                                    thpTherapyData.LastName = nameLast.ToString();
                                    thpTherapyData.Remarks = info.ToString();
                                    thpTherapyData.SerialNumber = serialNumber.ToString();
                                    thpTherapyData.Date = date.ToString();
                                    // Only 1 maps to Male; any other value, 0 included, maps to
                                    // Female.
                                    thpTherapyData.Sex = gender == 1 ? GenderType.Male : GenderType.Female;
                                    uint therapyNumberUint;
                                    // A therapy number that does not parse as an unsigned integer
                                    // leaves 0.
                                    UInt32.TryParse(therapyNumber.ToString(), out therapyNumberUint);
                                    thpTherapyData.TherapyNumber = therapyNumberUint;
                                    this.TherapyTable.AddTherapy(thpTherapyData);

                                    var getTherapyLogData = new BinFileGetTherapyLogData();
                                    for (int i = 0; i < logEntries; i++)
                                    {
                                        uint simulation = new uint();
                                        double timestamp = new double();
                                        float flowAverage = new float();
                                        float negativePressure = new float();
                                        float negativePressureSet = new float();
                                        var getTherapyLogDataResult = getTherapyLogData.Invoke(i, ref simulation, ref timestamp,
                                                                                               ref flowAverage, ref negativePressure,
                                                                                               ref negativePressureSet);
                                        // Entries that fail to read or carry a nonzero simulation
                                        // flag are skipped. Each kept entry adds a flow row, a
                                        // preset pressure row and a measured pressure row, but no
                                        // fluid row.
                                        if (getTherapyLogDataResult == 0 && simulation == 0)
                                        {
                                            IFlowData flowData = this.FlowTable.CreateFlowData();
                                            flowData.FlowData = flowAverage;
                                            // The timestamp is an OLE Automation date, a double
                                            // counting days from 30 December 1899, and is used as
                                            // it is, with no UTC offset applied.
                                            flowData.TimeStamp = DateTime.FromOADate(timestamp);
                                            this.FlowTable.AddFlowData(flowData);

                                            IPresetPressureData prsData = this.PresetPressureTable.CreatePresetPressureData();
                                            prsData.PressureData = negativePressureSet;
                                            prsData.TimeStamp = DateTime.FromOADate(timestamp);
                                            this.PresetPressureTable.AddPresetPressureData(prsData);

                                            IMeasuredPressureData mPrsData = this.MeasuredPressureTable.CreateMeasuredPressureData();
                                            mPrsData.PressureData = negativePressure;
                                            mPrsData.TimeStamp = DateTime.FromOADate(timestamp);
                                            this.MeasuredPressureTable.AddMeasuredPressureData(mPrsData);
                                        }
                                    }
                                }
                            }
                            this.dataModel.AcceptChanges();
                        }
                        else if (fileType == FileType.Thpx)
                        {
                          // ReadXml loads the file into the cleared model. The version row then
                          // describes the file if the file contains one.
                          this.dataModel.ReadXml(filePath);
                          Log.Debug("DataFormat:");
                          Log.DebugFormat("ApplicationName: {0}", FileVersionInformationData.ApplicationName);
                          Log.DebugFormat("ApplicationVersion: {0}", FileVersionInformationData.ApplicationVersion);
                          Log.DebugFormat("DataModelVersion: {0}", FileVersionInformationData.DataModelVersion);
                          Log.DebugFormat("PlatformLanguage: {0}", FileVersionInformationData.PlatformLanguage);
                          Log.DebugFormat("PlatformVersion: {0}", FileVersionInformationData.PlatformVersion);
                          // A differing DataModelVersion only produces a warning; the data already
                          // read is kept.
                          if (FileVersionInformationData.DataModelVersion != Constants.DataModelVersion)
                          {
                            userNotification.NotifyUser(DataContextRes.BrokenFileMessage,
                            DataContextRes.BrokenFileCaption,
                            System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Warning);
                          }

                          this.dataModel.AcceptChanges();
                        }
                        break;

                    case FileType.Unsupported:
                        // An unsupported type leaves the model empty, with no therapy row, and
                        // still reports success.
                        break;
                    default:
                        // Any other enum value throws, and the catch block below turns that into
                        // the failure path.
                        throw new ArgumentOutOfRangeException();
                }
                success = true;
            }
            catch (Exception ex)
            {
                // The message carries the file path and the full exception text, and the same text
                // goes to the log and to the user.
                var exceptionMsgBoxcontent = string.Format(DataContextRes.FileNotLoadMessage, filePath, ex);
                Log.Error(exceptionMsgBoxcontent);
                userNotification.NotifyUser(
                 exceptionMsgBoxcontent,
                 DataContextRes.FileNotLoadCaption,
                 System.Windows.MessageBoxButton.OK,
                 System.Windows.MessageBoxImage.Stop);
                // After any failure the model is reset to the same state as a new document, one
                // ThopazPlus therapy row with no pending changes, and false is returned.
                dataModel.Clear();
                var therapyData = this.TherapyTable.CreateTherapy();
                therapyData.TherapyType = PumpType.ThopazPlus;
                this.TherapyTable.AddTherapy(therapyData);
                dataModel.AcceptChanges();
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return success;
        }
    }
}
