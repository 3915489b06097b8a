/*
 * Maps CsvDataRow properties to CSV columns for CsvHelper. Each column takes a localized header
 * from the export resources and a fixed position from the column-definition enum. The fluid column
 * exists only when the constructor flag asks for it.
 */
using CsvHelper.Configuration;
using ThopEasyPlusRes;

namespace ThopEasyPlus.Export
{
    /// <summary>
    /// CsvDataRowMap
    /// </summary>
    public class CsvDataRowMap : ClassMap<CsvDataRow>
    {
        /// <summary>
        /// CsvDataRowMap
        /// </summary>
        /// <param name="exportFluidValues">exportFluidValues</param>
        public CsvDataRowMap(bool exportFluidValues)
        {
            Map(row => row.Date).Name(ExportRes.DateLabel).Index((int)ExportColumnDefinitions.Date);
            Map(row => row.PresetPressure).Name(ExportRes.PresetPressureLabel).Index((int)ExportColumnDefinitions.PresetPressureData);
            Map(row => row.Pressure).Name(ExportRes.PressureLabel).Index((int)ExportColumnDefinitions.PressureData);
            Map(row => row.Flow).Name(ExportRes.FlowLabel).Index((int)ExportColumnDefinitions.FlowData);
            Map(row => row.Event).Name(ExportRes.EventLabel).Index((int)ExportColumnDefinitions.EventData);

            if (exportFluidValues)
            {
                Map(row => row.Fluid).Name(ExportRes.FluidLabel).Index((int)ExportColumnDefinitions.FluidData);
            }
            else
            {
                // Ignore drops Fluid from the mapping entirely, so no fluid header or values are
                // written or expected.
                Map(row => row.Fluid).Ignore();
            }
        }
    }
}
