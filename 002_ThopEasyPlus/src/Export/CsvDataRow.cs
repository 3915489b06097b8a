/*
 * Holds one exported row: a timestamp, nullable fluid, pressure, preset pressure and flow values,
 * and an event text. A row built with the empty constructor starts with all values null, so any
 * column without data at that time stays null.
 */
using System;

namespace ThopEasyPlus.Export
{
    public class CsvDataRow
    {
        public CsvDataRow()
        {
        }
        
        public CsvDataRow(DateTime date, double fluid, double pressure, double presetPressure, double flow, string eventData)
        {
            Date = date;
            Fluid = fluid;
            Pressure = pressure;
            PresetPressure = presetPressure;
            Flow = flow;
            Event = eventData;
        }

        public DateTime Date { get; set; }
        public double? Fluid { get; set; }
        public double? Pressure { get; set; }
        public double? PresetPressure { get; set; }
        public double? Flow { get; set; }
        public string Event { get; set; }
    }
}
