namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// The event kinds of an event chunk (Evnt.Event).
    /// </summary>
    public class ZaldabexEvents
    {
        public enum EventCodes
        {
            EV_NONE = 0,
            EV_START,
            EV_STOP,
            EV_SET,
            EV_MSG,
            EV_CLR,
            EV_CHARGE,
            EV_FLUSH,
            EV_INFO,
            EV_TEXT
        }
    }
}
