using System.Collections.Generic;
using System.Linq;
using Meltenex.Infrastructure.UserNotification;
using ObleRen.Controls;
using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.EventView
{
    /// <summary>
    /// Maps an event to its tumbler item and back through the event's hash code, which
    /// EventTumblerContainer stores on each item as it adds it.
    /// </summary>
    public static class EventMapper
    {
        /// <summary>
        /// Returns the item whose EventHashCode is the event's hash code, or null when none is.
        /// </summary>
        public static TumblerItem EventToTumblerItem(IEventData eventData, IList<TumblerItem> tumblerItems, IUserNotification userNotification)
        {
            if (null == eventData)
            {
                return null;
            }

            int eventHashCode = eventData.GetHashCode();
            return tumblerItems.FirstOrDefault(item => item.EventHashCode == eventHashCode);
        }

        /// <summary>
        /// Returns the event of the event table whose hash code is the item's EventHashCode, or null
        /// when none is.
        /// </summary>
        public static IEventData TumblerItemToEvent(TumblerItem tumblerItem, IDataContext dataContext, IUserNotification userNotification)
        {
            return dataContext.EventTable.EventData.FirstOrDefault(eventData => eventData.GetHashCode() == tumblerItem.EventHashCode);
        }
    }
}
