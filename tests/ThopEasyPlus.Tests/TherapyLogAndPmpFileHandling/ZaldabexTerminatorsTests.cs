/*
 * Checks that ZaldabexTerminators tells start, stop, set and error events apart, using hand-built
 * events where only the short name and event code are set.
 */
using System;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using ThopEasyPlusRes;
using Xunit;

namespace ThopEasyPlus.Tests.TherapyLogAndPmpFileHandling
{
    public class ZaldabexTerminatorsTests
    {
        /// <summary>
        /// A minimal IEventData, so events can be built without a document; TimeStamp and
        /// EventDescription stay at their defaults.
        /// </summary>
        private class EventData : IEventData
        {
            public DateTime TimeStamp { get; set; }
            public string EventDescription { get; set; }
            public ushort EventCode { get; set; }
            public string ShortName { get; set; }
        }

        [Fact]
        public void StartStopSetAndAlarmEventsAreToldApart()
        {
            var start = new EventData { EventCode = 0, ShortName = EventDataRes.TypeEvntStartShort };
            var stop = new EventData { EventCode = 0, ShortName = EventDataRes.TypeEvntStopShort };
            var set = new EventData { EventCode = 0, ShortName = EventDataRes.TypeEvntSetShort };
            var airLeak = new EventData { EventCode = 301, ShortName = EventDataRes.TypeAlarmShort + " 301" };
            // This event has the same stop short name as the plain stop event but a nonzero code,
            // so the test shows that the code also decides the stop check.
            var codedStop = new EventData { EventCode = 301, ShortName = EventDataRes.TypeEvntStopShort };

            // Each classifier takes a second string argument, and every call here passes it empty.
            Assert.True(ZaldabexTerminators.IsStartEvent(start, ""));
            Assert.False(ZaldabexTerminators.IsStopEvent(start, "") || ZaldabexTerminators.IsSetEvent(start, "") || ZaldabexTerminators.IsErrEvent(start, ""));
            Assert.True(ZaldabexTerminators.IsStopEvent(stop, ""));
            Assert.False(ZaldabexTerminators.IsStartEvent(stop, "") || ZaldabexTerminators.IsSetEvent(stop, ""));
            Assert.True(ZaldabexTerminators.IsSetEvent(set, ""));
            Assert.False(ZaldabexTerminators.IsStopEvent(codedStop, ""));

            Assert.True(ZaldabexTerminators.IsErrEvent(airLeak, ""));
        }
    }
}
