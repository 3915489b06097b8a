/*
 * Observable list of tumbler items backing a single column.
 */
using System.Collections.ObjectModel;

namespace ObleRen.Controls
{
    public class TumblerColumnData : ObservableCollection<TumblerItem>
    {
    }
}
