using System;

namespace ThopEasyPlus.DataModel
{
    public enum EventCode
    {
        /// <summary>
        /// The values are raw 16-bit codes from the pump; they must match the device's numbering.
        /// </summary>
        CanisterChanged = 0x01FF,
    };

    public enum EventMask
    {
        Events = 0,
        UserEvents,
        Warnings,
        UserWarnings,
        Alarms,
        UserAlarms
    }

    public interface IEventData
    {
        DateTime TimeStamp { get; set; }
        string EventDescription { get; set; }
        /// <summary>
        /// This holds the raw device code, which is compared against the EventCode enum and
        /// ZaldabexErrors.
        /// </summary>
        ushort EventCode { get; set; }
        string ShortName { get; set; }
    }
}
