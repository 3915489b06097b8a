/*
 * One timestamped flow value, held as a row of the flow table.
 */
using System;

namespace ThopEasyPlus.DataModel
{
    public interface IFlowData
    {
        DateTime TimeStamp { get; set; }
        double FlowData { get; set; }
    }
}
