using System.Windows.Controls;

namespace ThopEasyPlus.EventView
{
    /// <summary>
    /// Interaction logic for EventView.xaml
    /// </summary>
    public partial class EventView : UserControl
    {
        /// <summary>
        /// InitializeComponent loads EventView.xaml into this control and must run before the
        /// control is used.
        /// </summary>
        public EventView()
        {
            InitializeComponent();
        }
    }
}
