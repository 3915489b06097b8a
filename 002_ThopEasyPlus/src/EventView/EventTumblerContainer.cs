/*
 * Keeps a single tumbler column of event entries in step with the data context and the selection
 * handler. The constructor registers it with both; afterwards it appends a coloured, labelled item
 * whenever an event is added, removes the matching item when an event is deleted, and empties the
 * column when the event table is cleared. When the user moves the column's selection, the chosen
 * item is mapped back to its event through EventMapper and passed to the selection handler, and
 * selections made elsewhere move the column to the matching item. Dispose unregisters it from the
 * data context and the selection handler.
 */
using System;
using System.Windows.Media;
using Meltenex.Infrastructure.DataContext;
using Meltenex.Infrastructure.Selection;
using Meltenex.Infrastructure.UserNotification;
using CommonServiceLocator;
using ObleRen.Controls;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;

namespace ThopEasyPlus.EventView
{
    public class EventTumblerContainer : TumblerContainer, IDataAddedRegistrar<IEventData>, IDataDeletedRegistrar<IEventData>,
        IDataTableClearedRegistrar<IEventTable>, ISelectionSetSelectedObject<IEventData>, IDisposable
    {
        private readonly IDataContext dataContext;
        private readonly ISelectionHandler selectionHandler;
        private readonly IUserNotification userNotification;
        /// <summary>
        /// Items shown in the column; the column is built over this list, and the add, delete and
        /// clear handlers change only this list.
        /// </summary>
        private readonly TumblerColumnData tumblerItemsList;
        private readonly TumblerColumn tumblerColumn;
        private bool disposed;

        public EventTumblerContainer(IDataContext dataContext, ISelectionHandler selectionHandler, IUserNotification userNotification)
        {
            this.dataContext = dataContext;
            this.selectionHandler = selectionHandler;
            this.userNotification = userNotification;
            this.selectionHandler.AddRegistrar(this);

            tumblerItemsList = new TumblerColumnData();
            tumblerColumn = new TumblerColumn(tumblerItemsList);
            tumblerColumn.SelectedIndexChanged += TumblerColumnOnSelectedIndexChanged;
            TumblerColumns.Add(tumblerColumn);

            // This is done after the list and column exist, because the data handlers write to the
            // list.
            dataContext.AddRegistrar(this);

            disposed = false;
        }

        /// <summary>
        /// The finalizer passes false, so it only marks the instance as disposed and leaves both
        /// registrations in place.
        /// </summary>
        ~EventTumblerContainer()
        {
            Dispose(false);
        }

        public override object GetSelectedValue()
        {
            // When the tumbler is used, the selected value is set on the visualized component (which is the selected series in the graph view) -> no need to get the value from the TumblerContainer
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #region IDataAddedRegistrar Members

        public void OnDataAdded(IEventData data)
        {
            var converter = new Meltenex.Infrastructure.WpfHelpers.DateTimeToStringConverter();

            // The label is the short name, a spaced colon and the converter's text for the
            // timestamp, e.g. short name "Alarm" gives "Alarm : " followed by the time text.
            string value = string.Format("{0} : {1}", data.ShortName, converter.Convert(data.TimeStamp, typeof(string), null, null));

            // Besides the label and the colour taken from the event code, the item keeps the
            // event's hash code, which records the event the item came from.
            tumblerItemsList.Add(new TumblerItem
            {
                DisplayValue = value,
                ForegroundColor = MapEventCodeToColor(data.EventCode),
                EventHashCode = data.GetHashCode()
            });
        }

        #endregion

        #region IDataDeletedRegistrar Members

        public void OnDataDeleted(IEventData data)
        {
            TumblerItem tumblerItem = EventMapper.EventToTumblerItem(data, tumblerItemsList, userNotification);
            // A null result means no item matches the event, so nothing is removed.
            if (null != tumblerItem)
            {
                tumblerItemsList.Remove(tumblerItem);
            }
        }

        #endregion

        #region IDataTableClearedRegistrar Members

        public void OnTableCleared(IEventTable table)
        {
            tumblerItemsList.Clear();
        }

        #endregion

        #region ISelectionSetSelectedObject<IEventData> Members

        public void SetSelectedObject(object sender, IEventData selectedObject)
        {
            TumblerItem tumblerItem = EventMapper.EventToTumblerItem(selectedObject, tumblerItemsList, userNotification);
            if (null != tumblerItem)
            {
                // A selection made elsewhere moves the column to the matching item; an event with
                // no item leaves the column where it is.
                tumblerColumn.SelectedIndex = tumblerColumn.Values.IndexOf(tumblerItem);
            }
        }

        #endregion

        public void SelectNextEvent()
        {
            int selectedIndex = tumblerColumn.SelectedIndex;
            // With 5 items, index 4 counts as the end and stays put; with an empty column the
            // limit is -1, so the index is never advanced.
            bool isAtEnd = (selectedIndex >= tumblerColumn.Values.Count - 1);
            if (!isAtEnd)
            {
                tumblerColumn.SelectedIndex += 1;
            }
        }

        public void SelectPreviousEvent()
        {
            int selectedIndex = tumblerColumn.SelectedIndex;
            // Index 0, or -1 when nothing is selected, blocks the step back.
            bool isAtBeginning = (selectedIndex <= 0);
            if (!isAtBeginning)
            {
                tumblerColumn.SelectedIndex -= 1;
            }
        }

        public void Reset()
        {
            tumblerColumn.SelectedIndex = 0; // There is always one index available
        }

        #region IDisposable Members


        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return ;
            }

            // Only an explicit Dispose removes the registrations, and it removes them from the
            // instances the service locator returns, not from the fields; the disposed flag makes
            // later calls return at once.
            if (disposing)
            {
                // Dispose managed resources.
                ServiceLocator.Current.GetInstance<IDataContext>().RemoveRegistrar(this);
                ServiceLocator.Current.GetInstance<ISelectionHandler>().RemoveRegistrar(this);
            }
            disposed = true;
        }

        #endregion
        #region Private Methods
        private void TumblerColumnOnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            // The column is taken from the sender, and this local hides the field of the same
            // name.
            var tumblerColumn = sender as TumblerColumn;
            if (null != tumblerColumn)
            {
                int selectedIndex = tumblerColumn.SelectedIndex;
                // The range check skips -1 and any index past the end before an item is read.
                if (0 <= selectedIndex && selectedIndex < tumblerColumn.Values.Count)
                {
                    TumblerItem tumblerItem = tumblerColumn.Values[tumblerColumn.SelectedIndex];
                    IEventData selectedData = EventMapper.TumblerItemToEvent(tumblerItem, dataContext, userNotification);

                    // An item that no longer maps to an event leaves the shared selection
                    // unchanged.
                    if (null != selectedData)
                    {
                        selectionHandler.SetSelectedObject(this, selectedData);
                    }
                }
            }
        }

        private SolidColorBrush MapEventCodeToColor(ushort eventCode)
        {
            SolidColorBrush result;
            // The tests run as alarm, then warning, then internal, so a code that passes more than
            // one gets the first colour; a code that passes none is black. Each call creates a new
            // brush.
            if (ZaldabexErrors.DisplayTypeAlarm(eventCode))
            {
                result = new SolidColorBrush(Colors.Red);
            }
            else if (ZaldabexErrors.DisplayTypeWarning(eventCode))
            {
                result = new SolidColorBrush(Colors.Orange);
            }
            else if (ZaldabexErrors.DisplayTypeInternal(eventCode))
            {
                result = new SolidColorBrush(Colors.Gray);
            }
            else
            {
                result = new SolidColorBrush(Colors.Black);
            }

            return result;
        }
        #endregion
    }
}
