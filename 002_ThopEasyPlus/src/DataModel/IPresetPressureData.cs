/*
 * One timestamped preset pressure value for the preset pressure table.
 */
using System;

namespace ThopEasyPlus.DataModel
{
    public interface IPresetPressureData
    {
        DateTime TimeStamp { get; set; }
        double PressureData { get; set; }
    }
}
