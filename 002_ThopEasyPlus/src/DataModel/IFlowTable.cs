/*
 * Contract for the timestamped flow series: the table creates entries, callers append them,
 * entries can be looked up by time, and the table reports its maximum value.
 */
using System;
using System.Collections.Generic;

namespace ThopEasyPlus.DataModel
{
    public interface IFlowTable
    {
        IEnumerable<IFlowData> FlowData { get; }
        double MaximumValue { get; }

        IFlowData CreateFlowData();

        IFlowData GetFlowData(DateTime dateTime);
        IFlowData GetNextFlowData(DateTime dateTime);
        void AddFlowData(IFlowData flowData);

        void Clear();

        bool IsEmpty();
    }
}
