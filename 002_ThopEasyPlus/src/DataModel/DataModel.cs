/*
 * Builds the document as a DataSet of seven tables, each creating its own typed row class through
 * a factory handed to a shared base. Rows read and write their columns by name through RowBase,
 * which turns DBNull into defaults and null into DBNull. The four sample tables share one layout,
 * a TimeStamp and one double column, and answer nearest and next lookups by scanning all rows.
 * Callers go through the interfaces the tables implement: create a detached row, fill it, then add
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;

namespace ThopEasyPlus.DataModel
{
    /// <summary>
    /// The typed DataSet behind the document. Its XML (WriteXml/ReadXml) is the .thpx file format,
    /// so the table and column names are the format. Tables and rows implement the data
    /// interfaces themselves; DataContext finds them by reflection. Enum columns hold the enum's
    /// number, and no timestamp is a unique key.
    /// </summary>
    public class DataModel : DataSet
    {
        public DataModel() : base("DataModel")
        {
            // A new DataModel always holds all seven tables, empty. Each property and the
            // DataSet's Tables collection refer to the same table instance.
            Tables.Add(TherapyData = new TherapyDataDataTable());
            Tables.Add(EventData = new EventDataDataTable());
            Tables.Add(FlowData = new FlowDataDataTable());
            Tables.Add(FluidData = new FluidDataDataTable());
            Tables.Add(MeasuredPressureData = new MeasuredPressureDataDataTable());
            Tables.Add(PresetPressureData = new PresetPressureDataDataTable());
            Tables.Add(FileVersionInformation = new FileVersionInformationDataTable());
        }

        public TherapyDataDataTable TherapyData { get; private set; }
        public EventDataDataTable EventData { get; private set; }
        public FlowDataDataTable FlowData { get; private set; }
        public FluidDataDataTable FluidData { get; private set; }
        public MeasuredPressureDataDataTable MeasuredPressureData { get; private set; }
        public PresetPressureDataDataTable PresetPressureData { get; private set; }
        public FileVersionInformationDataTable FileVersionInformation { get; private set; }

        #region Bases

        /// <summary>
        /// A table of typed rows; the columns are added by name and type.
        /// </summary>
        public abstract class TableBase<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            /// <summary>
            /// Row factory used by NewRowFromBuilder. Each concrete table passes a lambda calling
            /// its row class's internal constructor.
            /// </summary>
            private readonly Func<DataRowBuilder, TRow> createRow;

            protected TableBase(string tableName, Func<DataRowBuilder, TRow> createRow)
            {
                TableName = tableName;
                this.createRow = createRow;
            }

            public bool IsEmpty()
            {
                // Rows.Count still includes rows marked deleted until AcceptChanges removes them.
                return Rows.Count == 0;
            }

            protected TRow NewTypedRow()
            {
                // NewRow goes through NewRowFromBuilder, so the cast holds because createRow
                // returns a TRow. The row is detached until it is added to Rows.
                return (TRow)NewRow();
            }

            protected void AddColumns(Type type, params string[] columnNames)
            {
                foreach (var columnName in columnNames)
                {
                    // Columns keep the order of the calls. SampleRow relies on the value column
                    // being added second.
                    Columns.Add(columnName, type);
                }
            }

            protected override Type GetRowType()
            {
                // GetRowType and NewRowFromBuilder together make DataTable build the typed row
                // class instead of a plain DataRow, also for rows loaded by ReadXml.
                return typeof(TRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return createRow(builder);
            }
        }

        /// <summary>
        /// A row whose empty (DBNull) fields read as the type's default value.
        /// </summary>
        public abstract class RowBase : DataRow
        {
            protected RowBase(DataRowBuilder builder) : base(builder)
            {
            }

            protected T Get<T>(string columnName)
            {
                var value = this[columnName];
                // DBNull becomes default(T): 0, DateTime.MinValue, or null for strings and
                // nullable types. Otherwise the cast is an unboxing, so T must match the column
                // type exactly. For example, Get<int> on the uint TherapyNumber column throws
                // InvalidCastException, while Get<DateTime?> on a DateTime column works.
                return value is DBNull ? default(T) : (T)value;
            }

            protected void Set(string columnName, object value)
            {
                // Null is stored as DBNull, so a null string reads back as null and a null
                // DateOfBirth reads back as no value.
                this[columnName] = value ?? DBNull.Value;
            }
        }

        /// <summary>
        /// A sample: TimeStamp and one value column.
        /// </summary>
        public abstract class SampleRow : RowBase
        {
            protected SampleRow(DataRowBuilder builder) : base(builder)
            {
            }

            public DateTime TimeStamp
            {
                get { return Get<DateTime>("TimeStamp"); }
                set { Set("TimeStamp", value); }
            }

            internal double Value
            {
                // Columns[1] is the value column because SampleTable adds TimeStamp first. Its
                // name differs per table: FlowData, FluidData or PressureData.
                get { return Get<double>(Table.Columns[1].ColumnName); }
                set { Set(Table.Columns[1].ColumnName, value); }
            }
        }

        /// <summary>
        /// A series of samples with the lookups the graph and event views use.
        /// </summary>
        public abstract class SampleTable<TRow> : TableBase<TRow> where TRow : SampleRow
        {
            protected SampleTable(string tableName, string valueColumnName, Func<DataRowBuilder, TRow> createRow)
                : base(tableName, createRow)
            {
                // TimeStamp must come first; SampleRow.Value reads the column at index 1.
                AddColumns(typeof(DateTime), "TimeStamp");
                AddColumns(typeof(double), valueColumnName);
            }

            /// <summary>
            /// The largest value of the series, 0 when it is empty.
            /// </summary>
            public double MaximumValue
            {
                // DefaultIfEmpty adds a single 0 only when there are no rows, so Max does not
                // throw on an empty table. A series of only negative values still returns its real
                // maximum.
                get { return this.Select(row => row.Value).DefaultIfEmpty().Max(); }
            }

            /// <summary>
            /// The sample nearest the given time, or null when there is none.
            /// </summary>
            protected TRow GetNearest(DateTime dateTime)
            {
                // Sorts every row by absolute tick distance. OrderBy is stable, so ties keep table
                // order. With samples at 10:00 and 10:02 in that order, a query for 10:01 returns
                // the 10:00 sample.
                return this.OrderBy(row => Math.Abs((row.TimeStamp - dateTime).Ticks)).FirstOrDefault();
            }

            /// <summary>
            /// The first sample after the given time, or null when there is none.
            /// </summary>
            protected TRow GetNext(DateTime dateTime)
            {
                // The comparison is strict: a sample exactly at dateTime is skipped. Calling again
                // with the returned TimeStamp therefore moves forward, also past any other samples
                // sharing that timestamp.
                return this.Where(row => row.TimeStamp > dateTime).OrderBy(row => row.TimeStamp).FirstOrDefault();
            }
        }

        #endregion

        #region Therapy

        public class TherapyDataDataTable : TableBase<TherapyDataRow>, ITherapyTable
        {
            public TherapyDataDataTable() : base("TherapyData", builder => new TherapyDataRow(builder))
            {
                // Date is kept as text, while DateOfBirth has a DateTime column.
                AddColumns(typeof(string), "FirstName", "LastName", "Remarks", "Date", "SerialNumber");
                AddColumns(typeof(DateTime), "DateOfBirth");
                // Sex and TherapyType store the enum's int, and the row casts in both directions.
                AddColumns(typeof(int), "Sex");
                AddColumns(typeof(uint), "TherapyNumber");
                AddColumns(typeof(int), "TherapyType");
            }

            public IEnumerable<ITherapyData> Therapies
            {
                // The table enumerates its typed rows, so it serves as the sequence itself.
                get { return this; }
            }

            public ITherapyData CreateTherapy()
            {
                // The new row is detached and is not part of the table until AddTherapy adds it.
                return NewTypedRow();
            }

            public void AddTherapy(ITherapyData therapy)
            {
                // The cast needs a DataRow; a row that already belongs to another table makes
                // Rows.Add throw.
                Rows.Add((DataRow)therapy);
            }
        }

        public class TherapyDataRow : RowBase, ITherapyData
        {
            internal TherapyDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string FirstName { get { return Get<string>("FirstName"); } set { Set("FirstName", value); } }
            public string LastName { get { return Get<string>("LastName"); } set { Set("LastName", value); } }
            public string Remarks { get { return Get<string>("Remarks"); } set { Set("Remarks", value); } }
            public string Date { get { return Get<string>("Date"); } set { Set("Date", value); } }
            public string SerialNumber { get { return Get<string>("SerialNumber"); } set { Set("SerialNumber", value); } }
            /// <summary>
            /// Unboxes the stored DateTime into the nullable; an empty field gives null.
            /// </summary>
            public DateTime? DateOfBirth { get { return Get<DateTime?>("DateOfBirth"); } set { Set("DateOfBirth", value); } }
            /// <summary>
            /// Any number found in the file casts to GenderType without error, even one the enum
            /// does not name.
            /// </summary>
            public GenderType Sex { get { return (GenderType)Get<int>("Sex"); } set { Set("Sex", (int)value); } }
            public uint TherapyNumber { get { return Get<uint>("TherapyNumber"); } set { Set("TherapyNumber", value); } }
            public PumpType TherapyType { get { return (PumpType)Get<int>("TherapyType"); } set { Set("TherapyType", (int)value); } }
        }

        #endregion

        #region Events

        public class EventDataDataTable : TableBase<EventDataRow>, IEventTable
        {
            public EventDataDataTable() : base("EventData", builder => new EventDataRow(builder))
            {
                AddColumns(typeof(DateTime), "TimeStamp");
                AddColumns(typeof(string), "EventDescription", "ShortName");
                AddColumns(typeof(ushort), "EventCode");
            }

            public IEnumerable<IEventData> EventData
            {
                get { return this; }
            }

            /// <summary>
            /// Mode is a plain property, not a column, so it is not part of the DataSet XML.
            /// </summary>
            public ApplicationRunningMode Mode { get; set; }

            public IEventData CreateEventData()
            {
                return NewTypedRow();
            }

            public void AddEventData(IEventData eventData)
            {
                Rows.Add((DataRow)eventData);
            }
        }

        public class EventDataRow : RowBase, IEventData
        {
            internal EventDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            public DateTime TimeStamp { get { return Get<DateTime>("TimeStamp"); } set { Set("TimeStamp", value); } }
            public string EventDescription { get { return Get<string>("EventDescription"); } set { Set("EventDescription", value); } }
            public string ShortName { get { return Get<string>("ShortName"); } set { Set("ShortName", value); } }
            /// <summary>
            /// The column is ushort, so the Get type has to be ushort as well.
            /// </summary>
            public ushort EventCode { get { return Get<ushort>("EventCode"); } set { Set("EventCode", value); } }
        }

        #endregion

        #region Samples

        public class FlowDataDataTable : SampleTable<FlowDataRow>, IFlowTable
        {
            /// <summary>
            /// Table and value column share the name FlowData.
            /// </summary>
            public FlowDataDataTable() : base("FlowData", "FlowData", builder => new FlowDataRow(builder))
            {
            }

            public IEnumerable<IFlowData> FlowData { get { return this; } }
            public IFlowData CreateFlowData() { return NewTypedRow(); }
            /// <summary>
            /// Nearest by absolute distance, earlier or later; returns null on an empty table.
            /// </summary>
            public IFlowData GetFlowData(DateTime dateTime) { return GetNearest(dateTime); }
            public IFlowData GetNextFlowData(DateTime dateTime) { return GetNext(dateTime); }
            public void AddFlowData(IFlowData flowData) { Rows.Add((DataRow)flowData); }
        }

        public class FlowDataRow : SampleRow, IFlowData
        {
            internal FlowDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// Maps the interface property onto the shared value column.
            /// </summary>
            public double FlowData { get { return Value; } set { Value = value; } }
        }

        public class FluidDataDataTable : SampleTable<FluidDataRow>, IFluidTable
        {
            public FluidDataDataTable() : base("FluidData", "FluidData", builder => new FluidDataRow(builder))
            {
            }

            public IEnumerable<IFluidData> FluidData { get { return this; } }
            public IFluidData CreateFluidData() { return NewTypedRow(); }
            public IFluidData GetFluidData(DateTime dateTime) { return GetNearest(dateTime); }
            /// <summary>
            /// Fluid samples offer only the nearest lookup, with no next lookup as flow and
            /// pressure have.
            /// </summary>
            public void AddFluidData(IFluidData fluidData) { Rows.Add((DataRow)fluidData); }
        }

        public class FluidDataRow : SampleRow, IFluidData
        {
            internal FluidDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            public double FluidData { get { return Value; } set { Value = value; } }
        }

        public class MeasuredPressureDataDataTable : SampleTable<MeasuredPressureDataRow>, IMeasuredPressureTable
        {
            /// <summary>
            /// Measured and preset pressure both name their value column PressureData; only the
            /// table name tells them apart.
            /// </summary>
            public MeasuredPressureDataDataTable()
                : base("MeasuredPressureData", "PressureData", builder => new MeasuredPressureDataRow(builder))
            {
            }

            public IEnumerable<IMeasuredPressureData> MeasuredPressureData { get { return this; } }
            public IMeasuredPressureData CreateMeasuredPressureData() { return NewTypedRow(); }
            public IMeasuredPressureData GetMeasuredPressureData(DateTime dateTime) { return GetNearest(dateTime); }
            public IMeasuredPressureData GetNextMeasuredPressureData(DateTime dateTime) { return GetNext(dateTime); }
            public void AddMeasuredPressureData(IMeasuredPressureData measuredPressureData) { Rows.Add((DataRow)measuredPressureData); }
        }

        public class MeasuredPressureDataRow : SampleRow, IMeasuredPressureData
        {
            internal MeasuredPressureDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            public double PressureData { get { return Value; } set { Value = value; } }
        }

        public class PresetPressureDataDataTable : SampleTable<PresetPressureDataRow>, IPresetPressureTable
        {
            public PresetPressureDataDataTable()
                : base("PresetPressureData", "PressureData", builder => new PresetPressureDataRow(builder))
            {
            }

            public IEnumerable<IPresetPressureData> PresetPressureData { get { return this; } }
            public IPresetPressureData CreatePresetPressureData() { return NewTypedRow(); }
            /// <summary>
            /// Same nearest rule as the other sample tables, so a gap between presets yields the
            /// closer one, not the one in force.
            /// </summary>
            public IPresetPressureData GetPresetPressureData(DateTime dateTime) { return GetNearest(dateTime); }
            public IPresetPressureData GetNextPresetPressureData(DateTime dateTime) { return GetNext(dateTime); }
            public void AddPresetPressureData(IPresetPressureData presetPressureData) { Rows.Add((DataRow)presetPressureData); }
        }

        public class PresetPressureDataRow : SampleRow, IPresetPressureData
        {
            internal PresetPressureDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            public double PressureData { get { return Value; } set { Value = value; } }
        }

        #endregion

        #region File version

        public class FileVersionInformationDataTable : TableBase<FileVersionInformationRow>
        {
            public FileVersionInformationDataTable() : base("FileVersionInformation", builder => new FileVersionInformationRow(builder))
            {
                // Every version field, ApplicationMode included, is stored as a string.
                AddColumns(typeof(string), "ApplicationVersion", "ApplicationName", "DataModelVersion",
                           "PlatformVersion", "PlatformLanguage", "ApplicationMode");
            }

            public FileVersionInformationRow NewFileVersionInformationRow()
            {
                return NewTypedRow();
            }

            /// <summary>
            /// Takes the concrete row type rather than an interface, so no cast is needed before
            /// Rows.Add.
            /// </summary>
            public void AddFileVersionInformationRow(FileVersionInformationRow row)
            {
                Rows.Add(row);
            }
        }

        public class FileVersionInformationRow : RowBase, IFileVersionInformationData
        {
            internal FileVersionInformationRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string ApplicationVersion { get { return Get<string>("ApplicationVersion"); } set { Set("ApplicationVersion", value); } }
            public string ApplicationName { get { return Get<string>("ApplicationName"); } set { Set("ApplicationName", value); } }
            public string DataModelVersion { get { return Get<string>("DataModelVersion"); } set { Set("DataModelVersion", value); } }
            public string PlatformVersion { get { return Get<string>("PlatformVersion"); } set { Set("PlatformVersion", value); } }
            public string PlatformLanguage { get { return Get<string>("PlatformLanguage"); } set { Set("PlatformLanguage", value); } }
            public string ApplicationMode { get { return Get<string>("ApplicationMode"); } set { Set("ApplicationMode", value); } }
        }

        #endregion
    }
}
