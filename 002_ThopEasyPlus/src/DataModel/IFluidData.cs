/*
 * One timestamped fluid value, held as a row of the fluid table.
 */
using System;

namespace ThopEasyPlus.DataModel
{
    public interface IFluidData
    {
        DateTime TimeStamp { get; set; }
        double FluidData { get; set; }
    }
}
