/*
 * One timestamped measured pressure value for the measured pressure table.
 */
using System;

namespace ThopEasyPlus.DataModel
{
    public interface IMeasuredPressureData
    {
        DateTime TimeStamp { get; set; }
        double PressureData { get; set; }
    }
}
