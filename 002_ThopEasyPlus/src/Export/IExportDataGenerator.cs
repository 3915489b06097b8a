/*
 * Contract for producing export rows keyed by timestamp, one row per distinct time.
 */
using System;
using System.Collections.Generic;
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.Export
{
    public interface IExportDataGenerator
    {
        IDictionary<DateTime, CsvDataRow> GetExportData();
    }
}
