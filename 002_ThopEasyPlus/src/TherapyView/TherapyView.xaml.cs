using System.Windows.Controls;

namespace ThopEasyPlus.TherapyView
{
    /// <summary>
    /// The therapy pane: the flow and pressure figures of the view model's FlowViewModel and
    /// PressureViewModel.
    /// </summary>
    public partial class TherapyView : UserControl
    {
        public TherapyView()
        {
            InitializeComponent();
        }
    }
}
