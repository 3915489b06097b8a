using System.Collections.Generic;

namespace ObleRen.Controls
{
    /// <summary>
    /// Holds the columns shown by a Tumbler; the Tumbler reads it from its DataContext.
    /// </summary>
    public abstract class TumblerContainer
    {
        public TumblerContainer()
        {
            // Starts empty so columns can be added without a null check.
            TumblerColumns = new List<ITumblerColumn>();
        }

        public IList<ITumblerColumn> TumblerColumns { get; private set; }

        /// <summary>
        /// Gets all the selected values.
        /// </summary>
        /// <returns>Value containing all the selected values
        /// for each tumbler column.</returns>
        public abstract object GetSelectedValue();
    }
}
