/*
 * Lets the user pick an .xlsx target and then writes the export generator's rows to a new workbook
 * saved there. PrePerform shows the save dialog and stores the chosen path in CommandData. Perform
 * runs the export only when PrePerform succeeded, and it reads that stored path. The command also
 * registers with the data context for added therapy data. The type of the latest therapy data
 * decides whether the fluid column is written, so that data has to arrive before Perform runs.
 */
using System;
using System.Linq;
using System.Windows;
using ClosedXML.Excel;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.DataContext;
using Microsoft.Win32;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using ThopEasyPlusRes;

namespace ThopEasyPlus.Export
{
    /// <summary>
    /// Writes the exported therapy data to an Excel workbook: a header row, then one row per time
    /// stamp in ascending order, each value in the column that <see cref="ExportColumnDefinitions"/>
    /// gives.
    /// </summary>
    public class ExportToExcelCommand : CommandBase<ExportToExcelCommandData>, IExportToExcelCommand, IDataAddedRegistrar<ITherapyData>
    {
        private readonly IExportDataGenerator exportDataGenerator;
        /// <summary>
        /// OnDataAdded writes this flag and Perform reads it, for the header and for every data
        /// row. Because each call overwrites it, the most recently added therapy data decides.
        /// </summary>
        private bool exportFluidValues;

        public ExportToExcelCommand(ICommandHandler commandHandler, IExportDataGenerator exportDataGenerator, IDataContext dataContext)
            : base(commandHandler)
        {
            this.exportDataGenerator = exportDataGenerator;
            // As in the CSV export, the fluid column is written until therapy data says the pump
            // type is Thopaz.
            exportFluidValues = true;
            // Registering here is what makes the data context call OnDataAdded on this command.
            dataContext.AddRegistrar(this);
        }

        public override bool PrePerform(object parameter)
        {
            var proceed = false;
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".xlsx",
                Filter = "Excel files (*.xlsx)|*.xlsx"
            };

            // ShowDialog returns null or false on cancel, and both mean no. CommandData.FilePath
            // then keeps its earlier value and false is returned, so Perform writes nothing.
            if (saveFileDialog.ShowDialog(Application.Current.MainWindow) ?? false)
            {
                CommandData.FilePath = saveFileDialog.FileName;
                proceed = true;
            }

            return proceed;
        }

        public override bool Perform(object parameter, bool prePerformSuccess)
        {
            var result = false;
            if (prePerformSuccess)
            {
                using (var workbook = new XLWorkbook())
                {
                    // The sheet is named after the program. Row 1 holds the headers, and each
                    // column number is the integer value of an ExportColumnDefinitions member.
                    var worksheet = workbook.Worksheets.Add(Constants.ProgramName);
                    worksheet.Cell(1, (int)ExportColumnDefinitions.Date).SetValue(ExportRes.DateLabel);
                    worksheet.Cell(1, (int)ExportColumnDefinitions.PresetPressureData).SetValue(ExportRes.PresetPressureLabel);
                    worksheet.Cell(1, (int)ExportColumnDefinitions.PressureData).SetValue(ExportRes.PressureLabel);
                    worksheet.Cell(1, (int)ExportColumnDefinitions.FlowData).SetValue(ExportRes.FlowLabel);
                    worksheet.Cell(1, (int)ExportColumnDefinitions.EventData).SetValue(ExportRes.EventLabel);
                    if (exportFluidValues)
                    {
                        worksheet.Cell(1, (int)ExportColumnDefinitions.FluidData).SetValue(ExportRes.FluidLabel);
                    }

                    var exportData = exportDataGenerator.GetExportData();
                    // Data starts right under the header. Example: keys 10:00 and 09:00 are
                    // sorted, so 09:00 lands in row 2 and 10:00 in row 3.
                    var row = 2;
                    foreach (var timeStamp in exportData.Keys.OrderBy(x => x))
                    {
                        CsvDataRow dataRow = exportData[timeStamp];
                        worksheet.Cell(row, (int)ExportColumnDefinitions.Date).SetValue(dataRow.Date);
                        // A row holds the event and the measurements of its time stamp, as in the CSV
                        // export.
                        if (!String.IsNullOrEmpty(dataRow.Event))
                        {
                            worksheet.Cell(row, (int)ExportColumnDefinitions.EventData).SetValue(dataRow.Event);
                        }
                        SetMeasurement(worksheet.Cell(row, (int)ExportColumnDefinitions.PresetPressureData), dataRow.PresetPressure);
                        SetMeasurement(worksheet.Cell(row, (int)ExportColumnDefinitions.PressureData), dataRow.Pressure);
                        SetMeasurement(worksheet.Cell(row, (int)ExportColumnDefinitions.FlowData), dataRow.Flow);
                        if (exportFluidValues)
                        {
                            SetMeasurement(worksheet.Cell(row, (int)ExportColumnDefinitions.FluidData), dataRow.Fluid);
                        }
                        row++;
                    }

                    // An exception while saving propagates out of Perform, so true is returned
                    // only after SaveAs completed.
                    workbook.SaveAs(CommandData.FilePath);
                }

                result = true;
            }
            return result;
        }

        public void OnDataAdded(ITherapyData data)
        {
            // Any type other than Thopaz switches the fluid column back on. The flag therefore
            // reflects the last added therapy data, not all of it.
            exportFluidValues = data.TherapyType != PumpType.Thopaz;
        }

        /// <summary>
        /// A null value means the source table had none at that time; the cell stays empty.
        /// </summary>
        private static void SetMeasurement(IXLCell cell, double? value)
        {
            if (value.HasValue)
            {
                cell.SetValue(value.Value);
            }
        }
    }
}
