/*
 * Contract for the timestamped fluid series, with creation, append, lookup by time and maximum
 * value, but no next-entry lookup.
 */
using System;
using System.Collections.Generic;

namespace ThopEasyPlus.DataModel
{
    public interface IFluidTable
    {
        IEnumerable<IFluidData> FluidData { get; }
        double MaximumValue { get; }

        IFluidData CreateFluidData();

        IFluidData GetFluidData(DateTime dateTime);
        void AddFluidData(IFluidData fluidData);

        void Clear();

        bool IsEmpty();
    }
}
