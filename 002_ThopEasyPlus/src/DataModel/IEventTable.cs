/*
 * Contract for the event collection: the table creates events, callers add them one at a time, and
 * the whole table can be cleared.
 */
using System.Collections.Generic;

namespace ThopEasyPlus.DataModel
{
    public interface IEventTable
    {
        IEnumerable<IEventData> EventData { get; }
        ApplicationRunningMode Mode { get; set; }

        IEventData CreateEventData();

        void AddEventData(IEventData eventData);
        void Clear();
        bool IsEmpty();

    }
}
