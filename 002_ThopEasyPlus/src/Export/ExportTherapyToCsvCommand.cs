/*
 * Exports the patient details of the first therapy record to a semicolon-separated CSV file.
 * PrePerform asks for the target path in a save dialog owned by the main window and stores it in
 * the command data. Perform runs only if that step succeeded, and then writes a header row and a
 * single data row built from the therapy. If the dialog is cancelled, both steps return false and
 * no file is written.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using CsvHelper;
using CsvHelper.Configuration;
using Meltenex.Infrastructure.Commanding;
using Microsoft.Win32;
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.Export
{
    /// <summary>
    /// Implements the export of the therapy data to CSV.
    /// Therapy properties can be found in <seealso cref="CsvTherapyRow"/>
    /// </summary>
    public class ExportTherapyToCsvCommand : CommandBase<ExportTherapyToCsvCommandData>, IExportTherapyToCsvCommand
    {
        private readonly IDataContext dataContext;

        public ExportTherapyToCsvCommand(ICommandHandler commandHandler, IDataContext dataContext)
            : base(commandHandler)
        {
            this.dataContext = dataContext;
        }

        public override bool PrePerform(object parameter)
        {
            var proceed = false;
            var saveFileDialog = new SaveFileDialog
            {
                DefaultExt = ".csv",
                Filter = "CSV files (*.csv)|*.csv"
            };

            // ShowDialog returns null or false on cancel; the ?? turns null into false, so only a
            // confirmed choice goes ahead.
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
                // The file is overwritten rather than appended to, and it is written as UTF-8.
                using (var writer = new StreamWriter(CommandData.FilePath, false, Encoding.UTF8))
                {
                    var configuration = new Configuration();
                    // Values are formatted with the user's current culture, not a fixed one.
                    configuration.CultureInfo = CultureInfo.CurrentCulture;
                    configuration.Delimiter = ";";
                    configuration.HasHeaderRecord = true;

                    using (var csv = new CsvWriter(writer, configuration))
                    {
                        // First throws when the table holds no therapies; only the first therapy
                        // is exported, and only five of its fields.
                        var therapy = dataContext.TherapyTable.Therapies.First();

                        var row = new CsvTherapyRow
                                      {
                                          DateOfBirth = therapy.DateOfBirth,
                                          FirstName = therapy.FirstName,
                                          LastName = therapy.LastName,
                                          Remarks = therapy.Remarks,
                                          Sex = therapy.Sex
                                      };

                        // The header names come from CsvTherapyRow's members, and each NextRecord
                        // ends the row written just before it.
                        csv.WriteHeader<CsvTherapyRow>();
                        csv.NextRecord();
                        csv.WriteRecord(row);
                        csv.NextRecord();
                    }
                }

                result = true;
            }
            return result;
        }
    }
}
