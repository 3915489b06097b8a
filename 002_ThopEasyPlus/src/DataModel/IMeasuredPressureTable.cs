/*
 * Contract for the measured pressure series: the table creates entries and callers append them,
 * and it can find the entry or the next entry for a given time, report its maximum value and be
 * cleared.
 */
using System;
using System.Collections.Generic;

namespace ThopEasyPlus.DataModel
{
    public interface IMeasuredPressureTable
    {
        IEnumerable<IMeasuredPressureData> MeasuredPressureData { get; }
        double MaximumValue { get; }

        IMeasuredPressureData CreateMeasuredPressureData();

        IMeasuredPressureData GetMeasuredPressureData(DateTime dateTime);
        IMeasuredPressureData GetNextMeasuredPressureData(DateTime dateTime);
        void AddMeasuredPressureData(IMeasuredPressureData measuredPressureData);

        void Clear();

        bool IsEmpty();
    }
}
