/*
 * Exercises the document DataModel through its table interfaces. A filled model is written to XML
 * and read into a new model, and the flow table's nearest, next and maximum lookups are checked.
 * The tests also check which column a row reports while it is changing, and how file extensions
 * map to file types. Rows are built with each table's Create method, filled, and then added with
 * the matching Add call.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using Xunit;

namespace ThopEasyPlus.Tests.DataModel
{
    using DocumentModel = ThopEasyPlus.DataModel.DataModel;

    public class DataModelTests
    {
        private static readonly DateTime Start = new DateTime(2015, 7, 3, 10, 0, 0);

        /// <summary>
        /// Places a flow sample a given number of minutes after Start, so the lookup tests read as
        /// minute offsets.
        /// </summary>
        private static void AddFlow(IFlowTable table, int minutes, double value)
        {
            var flowData = table.CreateFlowData();
            flowData.TimeStamp = Start.AddMinutes(minutes);
            flowData.FlowData = value;
            table.AddFlowData(flowData);
        }

        [Fact]
        public void RowsAddedThroughTheInterfacesSurviveAThpxRoundTrip()
        {
            var model = new DocumentModel();
            ITherapyTable therapyTable = model.TherapyData;
            var therapy = therapyTable.CreateTherapy();
            therapy.LastName = "Muster";
            therapy.Sex = GenderType.Female;
            therapy.TherapyNumber = 42;
            therapy.TherapyType = PumpType.Thopaz;
            therapyTable.AddTherapy(therapy);

            IEventTable eventTable = model.EventData;
            foreach (var code in new ushort[] { 7, 513 })
            {
                var eventData = eventTable.CreateEventData();
                eventData.TimeStamp = Start;
                eventData.EventCode = code;
                eventData.ShortName = "W " + code;
                eventTable.AddEventData(eventData);
            }

            AddFlow(model.FlowData, 0, 1.5);
            var pressure = model.MeasuredPressureData.CreateMeasuredPressureData();
            pressure.TimeStamp = Start;
            pressure.PressureData = -8.25;
            model.MeasuredPressureData.AddMeasuredPressureData(pressure);
            var fluid = model.FluidData.CreateFluidData();
            fluid.TimeStamp = Start;
            fluid.FluidData = 300;
            model.FluidData.AddFluidData(fluid);
            // The version row is added before DataModelVersion is set, so the value reaches the
            // file through a later edit of a row already in the table.
            var version = model.FileVersionInformation.NewFileVersionInformationRow();
            model.FileVersionInformation.AddFileVersionInformationRow(version);
            version.DataModelVersion = "1.0.0";

            // GetTempFileName creates an empty file; WriteXml overwrites it, and the finally block
            // deletes it whether or not the asserts pass.
            var path = Path.GetTempFileName();
            try
            {
                model.WriteXml(path);
                var read = new DocumentModel();
                read.ReadXml(path);

                var readTherapy = read.TherapyData.Therapies.Single();
                Assert.Equal("Muster", readTherapy.LastName);
                // Columns that were never set come back as null after the round trip, not as
                // default values.
                Assert.Null(readTherapy.FirstName);
                Assert.Null(readTherapy.DateOfBirth);
                Assert.Equal(GenderType.Female, readTherapy.Sex);
                Assert.Equal(42u, readTherapy.TherapyNumber);
                Assert.Equal(PumpType.Thopaz, readTherapy.TherapyType);
                // Both event codes survive in the order they were added, each with the shared
                // Start time stamp.
                Assert.Equal(new ushort[] { 7, 513 }, read.EventData.EventData.Select(e => e.EventCode));
                Assert.All(read.EventData.EventData, e => Assert.Equal(Start, e.TimeStamp));
                Assert.Equal(1.5, read.FlowData.FlowData.Single().FlowData);
                Assert.Equal(Start, read.FlowData.FlowData.Single().TimeStamp);
                Assert.Equal(-8.25, read.MeasuredPressureData.MeasuredPressureData.Single().PressureData);
                Assert.Equal(300, read.FluidData.FluidData.Single().FluidData);
                // A table that was never filled is still empty after reading.
                Assert.True(read.PresetPressureData.IsEmpty());
                Assert.Equal("1.0.0", read.FileVersionInformation.Single().DataModelVersion);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void LookupsFindTheNearestAndTheNextSampleAndTheMaximum()
        {
            var table = new DocumentModel().FlowData;
            // On an empty table the nearest lookup gives null and MaximumValue gives 0.
            Assert.Null(table.GetFlowData(Start));
            Assert.Equal(0, table.MaximumValue);

            // Samples are added out of time order (minutes 10, 0, 20), so the lookups cannot rely
            // on insertion order.
            AddFlow(table, 10, 5);
            AddFlow(table, 0, 2);
            AddFlow(table, 20, 3);

            // Minute 4 is 4 minutes from the sample at 0 and 6 from the one at 10, so the nearest
            // is 2. Minute 6 flips to 5. A day later, the last sample (3) is nearest.
            Assert.Equal(2, table.GetFlowData(Start.AddMinutes(4)).FlowData);
            Assert.Equal(5, table.GetFlowData(Start.AddMinutes(6)).FlowData);
            Assert.Equal(3, table.GetFlowData(Start.AddDays(1)).FlowData);
            // The next sample is the first one strictly later: from minute 0 the equal sample is
            // skipped and 5 is returned, from minute 10 it is 3, and after minute 20 there is
            // none.
            Assert.Equal(5, table.GetNextFlowData(Start).FlowData);
            Assert.Equal(3, table.GetNextFlowData(Start.AddMinutes(10)).FlowData);
            Assert.Null(table.GetNextFlowData(Start.AddMinutes(20)));
            Assert.Equal(5, table.MaximumValue);
        }

        [Fact]
        public void GetLastChangedColumnNameNamesTheColumnBeingChanged()
        {
            var model = new DocumentModel();
            AddFlow(model.FlowData, 0, 2);
            var names = new System.Collections.Generic.List<string>();
            // Only Change actions are recorded. RowChanging fires before each edit is committed,
            // and the name is read at that moment.
            model.FlowData.RowChanging += (sender, e) =>
            {
                if (e.Action == DataRowAction.Change)
                {
                    names.Add(e.Row.GetLastChangedColumnName());
                }
            };

            var row = model.FlowData.FlowData.Single();
            row.FlowData = 4;
            row.TimeStamp = Start.AddMinutes(1);
            // Assigning the value the row already holds still raises RowChanging, but no column
            // name is reported, so null is recorded.
            row.FlowData = 4;

            Assert.Equal(new[] { "FlowData", "TimeStamp", null }, names);
        }

        [Fact]
        public void FileTypeMapperMapsExtensionsWithOrWithoutDotInAnyCase()
        {
            // Matching ignores case and a leading dot; an unknown extension maps to Unsupported
            // rather than failing.
            Assert.Equal(FileType.Thpx, FileTypeMapper.ExtensionToType(".thpx"));
            Assert.Equal(FileType.Thp, FileTypeMapper.ExtensionToType(".THP"));
            Assert.Equal(FileType.pmp, FileTypeMapper.ExtensionToType(".pmp"));
            Assert.Equal(FileType.Log, FileTypeMapper.ExtensionToType("log"));
            Assert.Equal(FileType.Unsupported, FileTypeMapper.ExtensionToType(".csv"));
        }
    }
}
