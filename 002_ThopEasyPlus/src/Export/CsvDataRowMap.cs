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
            // Indexes skip 5 so the fluid column can sit between flow and event when it is
            // exported.
            Map(row => row.Date).Name(ExportRes.DateLabel).Index(1);
            Map(row => row.PresetPressure).Name(ExportRes.PresetPressureLabel).Index(2);
            Map(row => row.Pressure).Name(ExportRes.PressureLabel).Index(3);
            Map(row => row.Flow).Name(ExportRes.FlowLabel).Index(4);
            Map(row => row.Event).Name(ExportRes.EventLabel).Index(6);

            // With fluid excluded the columns run 1, 2, 3, 4, 6, so the event column stays last
            // either way.
            if (exportFluidValues)
            {
                Map(row => row.Fluid).Name(ExportRes.FluidLabel).Index(5);
            }
            else
            {
                // Ignore keeps CsvHelper from writing the fluid property under a default header.
                Map(row => row.Fluid).Ignore();
            }
        }
    }
}
