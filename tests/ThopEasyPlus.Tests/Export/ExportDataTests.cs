using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using ClosedXML.Excel;
using CommonServiceLocator;
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.Export;
using ThopEasyPlus.Tests.DataModel;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using ThopEasyPlusRes;
using Unity;
using Xunit;

namespace ThopEasyPlus.Tests.Export
{
    /// <summary>
    /// ServiceLocator.SetLocatorProvider changes process-wide state, so these tests share an xUnit
    /// collection and do not run in parallel with others that set it.
    /// </summary>
    [Collection(ApplicationStateCollection.Name)]
    public class ExportDataTests
    {
        /// <summary>
        /// Two time stamps five minutes apart, so each becomes its own export row.
        /// </summary>
        private static readonly DateTime Measured = new DateTime(2015, 7, 3, 10, 0, 0);
        private static readonly DateTime Evented = Measured.AddMinutes(5);

        /// <summary>
        /// A measurement row, and a later event row that also has a flow value at its time.
        /// </summary>
        private static DocumentDataContext CreateDataContext()
        {
            var dataContext = new DocumentDataContext();
            var eventData = dataContext.EventTable.CreateEventData();
            eventData.TimeStamp = Evented;
            eventData.ShortName = "W7";
            eventData.EventDescription = "Canister changed";
            dataContext.EventTable.AddEventData(eventData);
            var flow = dataContext.FlowTable.CreateFlowData();
            flow.TimeStamp = Evented;
            flow.FlowData = 40;
            dataContext.FlowTable.AddFlowData(flow);
            // The earlier flow sample is added after the later one, so the exports must sort by
            // time rather than keep insertion order.
            flow = dataContext.FlowTable.CreateFlowData();
            flow.TimeStamp = Measured;
            flow.FlowData = 12.6;
            dataContext.FlowTable.AddFlowData(flow);
            var fluid = dataContext.FluidTable.CreateFluidData();
            fluid.TimeStamp = Measured;
            fluid.FluidData = 300;
            dataContext.FluidTable.AddFluidData(fluid);
            var pressure = dataContext.MeasuredPressureTable.CreateMeasuredPressureData();
            pressure.TimeStamp = Measured;
            pressure.PressureData = 2.46;
            dataContext.MeasuredPressureTable.AddMeasuredPressureData(pressure);
            var presetPressure = dataContext.PresetPressureTable.CreatePresetPressureData();
            presetPressure.TimeStamp = Measured;
            presetPressure.PressureData = 2.04;
            dataContext.PresetPressureTable.AddPresetPressureData(presetPressure);
            return dataContext;
        }

        /// <summary>
        /// The therapy goes in through NotifyDataAdded instead of AddTherapy; after it, the CSV
        /// drops the fluid column and the workbook blanks it.
        /// </summary>
        private static void AddThopazTherapy(DocumentDataContext dataContext)
        {
            var therapy = dataContext.TherapyTable.CreateTherapy();
            therapy.TherapyType = PumpType.Thopaz;
            dataContext.NotifyDataAdded(therapy);
        }

        [Fact]
        public void DataCsvHasOneSortedRowPerTimeWithEventsBesideTheirMeasurementsAndFluidOnlyWhenExported()
        {
            var dataContext = CreateDataContext();
            var container = new UnityContainer();
            container.RegisterInstance<IDataContext>(dataContext);
            // The CSV command is not given the context, so the context is registered in a new
            // Unity container behind the process-wide service locator.
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));
            var command = new ExportDataToCsvCommand(new CommandHandler(), new ExportDataGenerator(dataContext));
            command.CommandData.FilePath = Path.GetTempFileName();
            var culture = CultureInfo.CurrentCulture;
            // Each call rewrites the same temporary file and returns its text read with
            // Encoding.Default, so the two comparisons below see only the latest export.
            Func<string> export = () =>
            {
                try
                {
                    command.Perform(null, true);
                }
                catch (Win32Exception)
                {
                    // Opening the folder afterwards needs the Windows shell; the file is written.
                }
                return File.ReadAllText(command.CommandData.FilePath, Encoding.Default);
            };

            // A header and two rows, separated by semicolons, each line ending in CRLF, with
            // values in the current culture. The measurement row has an empty event cell. The
            // event row holds only its flow value, 40, and the event written as
            // ShortName:EventDescription. Measured pressure keeps one decimal (2.46 becomes 2.5),
            // while flow 12.6 becomes 13 and preset pressure 2.04 becomes 2.
            Assert.Equal(
                string.Join(";", ExportRes.DateLabel, ExportRes.PresetPressureLabel, ExportRes.PressureLabel, ExportRes.FlowLabel, ExportRes.FluidLabel, ExportRes.EventLabel) + "\r\n" +
                string.Join(";", Measured.ToString(culture), 2.ToString(culture), 2.5.ToString(culture), 13.ToString(culture), 300.ToString(culture), "") + "\r\n" +
                string.Join(";", Evented.ToString(culture), "", "", 40.ToString(culture), "", "W7:Canister changed") + "\r\n",
                export());

            AddThopazTherapy(dataContext);
            // With the therapy present, the fluid column disappears from the header and from every
            // row; the other columns shift left.
            Assert.Equal(
                string.Join(";", ExportRes.DateLabel, ExportRes.PresetPressureLabel, ExportRes.PressureLabel, ExportRes.FlowLabel, ExportRes.EventLabel) + "\r\n" +
                string.Join(";", Measured.ToString(culture), 2.ToString(culture), 2.5.ToString(culture), 13.ToString(culture), "") + "\r\n" +
                string.Join(";", Evented.ToString(culture), "", "", 40.ToString(culture), "W7:Canister changed") + "\r\n",
                export());
            File.Delete(command.CommandData.FilePath);
        }

        [Fact]
        public void TherapyCsvHasTheHeaderAndTheFirstTherapy()
        {
            var dataContext = new DocumentDataContext();
            var therapy = dataContext.TherapyTable.CreateTherapy();
            therapy.FirstName = "Anna";
            therapy.LastName = "Muster";
            therapy.Sex = GenderType.Female;
            therapy.Remarks = "none";
            dataContext.TherapyTable.AddTherapy(therapy);
            var command = new ExportTherapyToCsvCommand(new CommandHandler(), dataContext);
            command.CommandData.FilePath = Path.GetTempFileName();

            // Perform returns true on success. The header holds the column names, an unset
            // DateOfBirth is an empty cell, and Sex is written by its enum name; the file is read
            // back as UTF-8.
            Assert.True(command.Perform(null, true));
            Assert.Equal(new[] { "FirstName;LastName;DateOfBirth;Sex;Remarks", "Anna;Muster;;Female;none" },
                File.ReadAllLines(command.CommandData.FilePath, Encoding.UTF8));
            File.Delete(command.CommandData.FilePath);
        }

        [Fact]
        public void WorkbookHasTheLabelsAndOneSortedRowPerTimeInTheDefinedColumns()
        {
            var dataContext = CreateDataContext();
            var command = new ExportToExcelCommand(new CommandHandler(), new ExportDataGenerator(dataContext), dataContext);
            command.CommandData.FilePath = Path.GetTempFileName() + ".xlsx";

            Assert.True(command.Perform(null, true));
            using (var workbook = new XLWorkbook(command.CommandData.FilePath))
            {
                var worksheet = workbook.Worksheet(1);
                Assert.Equal(new object[] { ExportRes.DateLabel, ExportRes.PresetPressureLabel, ExportRes.PressureLabel, ExportRes.FlowLabel, ExportRes.FluidLabel, ExportRes.EventLabel },
                    Row(worksheet, 1));
                // Cells come back typed: the time as DateTime, numbers as double and rounded as in
                // the CSV, and empty cells as empty strings.
                Assert.Equal(new object[] { Measured, 2.0, 2.5, 13.0, 300.0, "" }, Row(worksheet, 2));
                Assert.Equal(new object[] { Evented, "", "", 40.0, "", "W7:Canister changed" }, Row(worksheet, 3));
                // An empty fourth row shows that there are exactly two data rows.
                Assert.True(worksheet.Row(4).IsEmpty());
            }

            AddThopazTherapy(dataContext);
            Assert.True(command.Perform(null, true));
            using (var workbook = new XLWorkbook(command.CommandData.FilePath))
            {
                var worksheet = workbook.Worksheet(1);
                // Unlike the CSV, the workbook keeps all six columns once the therapy exists; only
                // the fluid header and cells are left blank.
                Assert.Equal(new object[] { ExportRes.DateLabel, ExportRes.PresetPressureLabel, ExportRes.PressureLabel, ExportRes.FlowLabel, "", ExportRes.EventLabel },
                    Row(worksheet, 1));
                Assert.Equal(new object[] { Measured, 2.0, 2.5, 13.0, "", "" }, Row(worksheet, 2));
            }
            File.Delete(command.CommandData.FilePath);
        }

        /// <summary>
        /// Copies the first six cells of a row into an array, turning ClosedXML's 1-based columns
        /// into 0-based indices.
        /// </summary>
        private static object[] Row(IXLWorksheet worksheet, int row)
        {
            var values = new object[6];
            for (var column = 1; column <= 6; column++)
            {
                values[column - 1] = worksheet.Cell(row, column).Value;
            }
            return values;
        }
    }
}
