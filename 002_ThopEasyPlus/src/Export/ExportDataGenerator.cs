/*
 * Merges the event, fluid, flow, measured pressure and preset pressure tables of the data context
 * into one CSV row per timestamp. Each of the five loops looks up the row for its entry's
 * timestamp, or adds a new one, and then fills only its own column. Values from different tables
 * that share a timestamp therefore end up in the same row, and the other columns stay null. The
 * result is a Dictionary keyed by timestamp whose enumeration order is not defined, so callers
 * needing chronological order must sort it.
 */
using System;
using System.Collections.Generic;
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.Export
{
    public class ExportDataGenerator : IExportDataGenerator
    {
        private readonly IDataContext dataContext;

        public ExportDataGenerator(IDataContext dataContext)
        {
            this.dataContext = dataContext;
        }


        /// <summary>
        /// The order of the loops matters only for duplicate timestamps within one table. The later
        /// entry overwrites the earlier one, so two events at the same time leave only the second
        /// event text.
        /// </summary>
        public IDictionary<DateTime, CsvDataRow> GetExportData()
        {
            IDictionary<DateTime, CsvDataRow> dictionaryOfCsvDataRows = new Dictionary<DateTime, CsvDataRow>();

            foreach (IEventData eventData in dataContext.EventTable.EventData)
            {
                CsvDataRow csvDataRow;
                if (dictionaryOfCsvDataRows.ContainsKey(eventData.TimeStamp))
                {
                    csvDataRow = dictionaryOfCsvDataRows[eventData.TimeStamp];
                }
                else
                {
                    csvDataRow = new CsvDataRow();
                    dictionaryOfCsvDataRows.Add(eventData.TimeStamp, csvDataRow);
                }
                csvDataRow.Date = eventData.TimeStamp;
                // The event text is the short name and the description joined by a colon, with no
                // spaces.
                csvDataRow.Event = eventData.ShortName + ":" + eventData.EventDescription;
            }

            foreach (IFluidData fluidData in dataContext.FluidTable.FluidData)
            {
                CsvDataRow csvDataRow;
                if (dictionaryOfCsvDataRows.ContainsKey(fluidData.TimeStamp))
                {
                    csvDataRow = dictionaryOfCsvDataRows[fluidData.TimeStamp];
                }
                else
                {
                    csvDataRow = new CsvDataRow();
                    dictionaryOfCsvDataRows.Add(fluidData.TimeStamp, csvDataRow);
                }
                csvDataRow.Date = fluidData.TimeStamp;
                csvDataRow.Fluid = fluidData.FluidData;
            }

            foreach (IFlowData flowData in dataContext.FlowTable.FlowData)
            {
                CsvDataRow csvDataRow;
                if (dictionaryOfCsvDataRows.ContainsKey(flowData.TimeStamp))
                {
                    csvDataRow = dictionaryOfCsvDataRows[flowData.TimeStamp];
                }
                else
                {
                    csvDataRow = new CsvDataRow();
                    dictionaryOfCsvDataRows.Add(flowData.TimeStamp, csvDataRow);
                }
                csvDataRow.Date = flowData.TimeStamp;
                // Flow is rounded to whole units and both pressures to one decimal. Math.Round
                // defaults to round-half-to-even, so a flow of 2.5 becomes 2 and 3.5 becomes 4.
                csvDataRow.Flow = Math.Round(flowData.FlowData, 0);
            }

            foreach (IMeasuredPressureData measPressureData in dataContext.MeasuredPressureTable.MeasuredPressureData)
            {
                CsvDataRow csvDataRow;
                if (dictionaryOfCsvDataRows.ContainsKey(measPressureData.TimeStamp))
                {
                    csvDataRow = dictionaryOfCsvDataRows[measPressureData.TimeStamp];
                }
                else
                {
                    csvDataRow = new CsvDataRow();
                    dictionaryOfCsvDataRows.Add(measPressureData.TimeStamp, csvDataRow);
                }
                csvDataRow.Date = measPressureData.TimeStamp;
                csvDataRow.Pressure = Math.Round(measPressureData.PressureData, 1);
            }

            foreach (IPresetPressureData presetPressureData in dataContext.PresetPressureTable.PresetPressureData)
            {
                CsvDataRow csvDataRow;
                if (dictionaryOfCsvDataRows.ContainsKey(presetPressureData.TimeStamp))
                {
                    csvDataRow = dictionaryOfCsvDataRows[presetPressureData.TimeStamp];
                }
                else
                {
                    csvDataRow = new CsvDataRow();
                    dictionaryOfCsvDataRows.Add(presetPressureData.TimeStamp, csvDataRow);
                }
                csvDataRow.Date = presetPressureData.TimeStamp;
                csvDataRow.PresetPressure = Math.Round(presetPressureData.PressureData, 1);
            }

            return dictionaryOfCsvDataRows;
        }
    }
}
