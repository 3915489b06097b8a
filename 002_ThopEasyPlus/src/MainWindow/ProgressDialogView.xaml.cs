using System.Windows.Controls;

namespace ThopEasyPlus.MainWindow
{
    /// <summary>
    /// Interaction logic for ProgressDialogView.xaml
    /// </summary>
    public partial class ProgressDialogView : UserControl
    {
        /// <summary>
        /// Loads the XAML body; the control has no logic of its own.
        /// </summary>
        public ProgressDialogView()
        {
            InitializeComponent();
        }
    }
}
