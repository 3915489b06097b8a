/*
 * Exports therapy data to a semicolon-separated CSV file. PrePerform asks for the target file
 * through a save dialog. Perform writes a header and then one row per time stamp in ascending
 * order, and opens the containing folder. OnDataAdded tracks the type of the most recently added
 * therapy data. That flag decides, through the class map, whether fluid columns are written.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using CsvHelper;
using CsvHelper.Configuration;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.DataContext;
using CommonServiceLocator;
using Microsoft.Win32;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;

namespace ThopEasyPlus.Export
{
  public class ExportDataToCsvCommand : CommandBase<ExportDataToCsvCommandData>, IExportDataToCsvCommand, IDataAddedRegistrar<ITherapyData>
  {
    private readonly IDataContext dataContext;
    private readonly IExportDataGenerator exportDataGenerator;
    /// <summary>
    /// Starts as true and is set by OnDataAdded. It is read only when Perform builds the class map,
    /// so the last data added before export decides.
    /// </summary>
    private bool exportFluidValues;

    public ExportDataToCsvCommand(ICommandHandler commandHandler, IExportDataGenerator exportDataGenerator) : base(commandHandler)
    {
      this.exportDataGenerator = exportDataGenerator;
      exportFluidValues = true;
      
      dataContext = ServiceLocator.Current.GetInstance<IDataContext>();
      // Registering makes the data context call OnDataAdded when therapy data is added.
      dataContext.AddRegistrar(this);
    }

    public override bool PrePerform(object parameter)
    {
      bool success = false;
      var dialog = new SaveFileDialog();
      dialog.DefaultExt = ".csv";
      dialog.Filter = "CSV files (*.csv)|*.csv";

      var dialogResult = dialog.ShowDialog(Application.Current.MainWindow);
      // If the dialog is cancelled or closed, the method returns false, no path is stored and
      // Perform writes nothing.
      if (dialogResult.HasValue && dialogResult.Value)
      {
        CommandData.FilePath = dialog.FileName;
        success = true;
      }
      return success;
    }

    public override bool Perform(object parameter, bool prePerformSuccess)
    {
      bool success = false;
      if (prePerformSuccess)
      {
        // Passing false overwrites any existing file. The writer and the CSV config both use
        // Encoding.Default.
        using(var streamWriter = new StreamWriter(CommandData.FilePath, false, Encoding.Default))
        {
          var config = new Configuration();
          // Numbers and dates follow the current culture, so 1.5 is written as 1,5 under a
          // comma-decimal culture. The semicolon delimiter keeps such values in one column.
          config.CultureInfo = CultureInfo.CurrentCulture;
          config.Delimiter = ";";
          config.HasHeaderRecord = true;
          config.RegisterClassMap(new CsvDataRowMap(exportFluidValues));
          config.Encoding = Encoding.Default;

          using(var csvWriter = new CsvWriter(streamWriter, config))
          {
            var exportData = exportDataGenerator.GetExportData();
            
            csvWriter.WriteHeader<CsvDataRow>();
            // Ends the header line. Without this call, the first data row would continue on the
            // header line.
            csvWriter.NextRecord();
            // Sorting the keys puts rows in chronological order, whatever order the generator's
            // dictionary holds them in.
            foreach(var timeStamp in exportData.Keys.OrderBy(x => x))
            {
              // A row holds the event and the measurements of its time stamp; a column without a
              // value at that time is written empty.
              CsvDataRow dataRow = exportData[timeStamp];
              csvWriter.WriteRecord(dataRow);
              csvWriter.NextRecord();
            }
          }
        }

        var pathToParent = Path.GetDirectoryName(CommandData.FilePath);
        // Opens the export's parent folder only after both writers are disposed and the file is
        // complete.
        Process.Start(pathToParent);

        success = true;
      }
      return success;
    }

    public void OnDataAdded(ITherapyData data)
    {
      // Thopaz data turns fluid columns off; any other pump type turns them back on.
      exportFluidValues = data.TherapyType != PumpType.Thopaz;
    }
  }
}
