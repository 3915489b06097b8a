/*
 * Contract for the preset pressure series, with the same creation, append, time lookup and
 * next-entry lookup as the measured pressure table, but with no maximum value.
 */
using System;
using System.Collections.Generic;

namespace ThopEasyPlus.DataModel
{
    public interface IPresetPressureTable
    {
        IEnumerable<IPresetPressureData> PresetPressureData { get; }

        IPresetPressureData CreatePresetPressureData();

        IPresetPressureData GetPresetPressureData(DateTime dateTime);
        IPresetPressureData GetNextPresetPressureData(DateTime dateTime);

        void AddPresetPressureData(IPresetPressureData presetPressureData);

        void Clear();

        bool IsEmpty();
    }
}
