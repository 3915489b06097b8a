using System.Globalization;
using ThopEasyPlus.DataModel;
using ThopEasyPlusRes;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Tells start, stop, set and alarm events of the event table apart. Start, stop and set events
    /// have the code 0 and the short name they were given in the culture the file was saved in; an
    /// empty culture name means the neutral resources.
    /// </summary>
    public static class ZaldabexTerminators
    {
        public static bool IsStartEvent(IEventData eventData, string cultureName)
        {
            return HasCodeZeroAndShortName(eventData, "TypeEvntStartShort", cultureName);
        }

        public static bool IsSetEvent(IEventData eventData, string cultureName)
        {
            return HasCodeZeroAndShortName(eventData, "TypeEvntSetShort", cultureName);
        }

        public static bool IsErrEvent(IEventData eventData, string cultureName)
        {
            return ZaldabexErrors.DisplayTypeAlarm(eventData.EventCode);
        }

        public static bool IsStopEvent(IEventData eventData, string cultureName)
        {
            return HasCodeZeroAndShortName(eventData, "TypeEvntStopShort", cultureName);
        }

        /// <summary>
        /// Uses the culture the events of a loaded file are named in.
        /// </summary>
        public static bool IsStopEvent(IEventData eventData)
        {
            return IsStopEvent(eventData, CultureInfo.CurrentUICulture.Name);
        }

        private static bool HasCodeZeroAndShortName(IEventData eventData, string shortNameResource, string cultureName)
        {
            return eventData.EventCode == 0 &&
                   eventData.ShortName == EventDataRes.ResourceManager.GetString(shortNameResource, new CultureInfo(cultureName));
        }
    }
}
