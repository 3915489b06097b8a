/*
 * Holds one tumbler column: its items, a separator string, a width and the selected index. Setting
 * SelectedIndex stores the value, raises SelectedIndexChanged and then calls TriggerUpdate, which
 * raises PropertyChanged for both SelectedIndex and SelectedValue. SelectedValue returns the item
 * at that index, or null when Values is null or the index lies outside it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ObleRen.Controls
{
    public interface ITumblerColumn
    {
        int SelectedIndex { get; set; }
        IList<TumblerItem> Values { get; set; }
        void TriggerUpdate();
    }

    public class TumblerColumn : ITumblerColumn, INotifyPropertyChanged
    {
        private int selectedIndex = 0;

        public TumblerColumn(TumblerColumnData values)
        {
            Separator = string.Empty;
            this.Values = values;
            this.TumblerWidth = double.NaN;
        }

        public TumblerColumn(
            TumblerColumnData values, 
            int selectedIndex, 
            string separator)
        {
            this.Values = values;
            this.Separator = separator;
            this.TumblerWidth = double.NaN;
            // Set through the property, which fires the change events, though no handler can be
            // attached yet during construction.
            this.SelectedIndex = selectedIndex;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler SelectedIndexChanged;

        public double TumblerWidth { get; set; }

        public IList<TumblerItem> Values { get; set; }

        public string Separator { get; set; }

        public object SelectedValue
        {
            get
            {
                if (Values != null && selectedIndex >= 0 && selectedIndex < Values.Count)
                {
                    return Values[selectedIndex];
                }

                return null;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }

            set
            {
                // Stored without a range check; an index outside Values makes SelectedValue return
                // null.
                selectedIndex = value;

                if (this.SelectedIndexChanged != null)
                {
                    this.SelectedIndexChanged(this, new EventArgs());
                }

                TriggerUpdate();
            }
        }

        /// <summary>
        /// Raises notifications even when nothing changed, which lets callers force bound views to
        /// recompute.
        /// </summary>
        public void TriggerUpdate()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("SelectedIndex"));
                PropertyChanged(this, new PropertyChangedEventArgs("SelectedValue"));
            }
        }
    }
}
