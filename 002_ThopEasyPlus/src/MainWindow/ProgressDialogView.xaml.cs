using System.Windows.Controls;

namespace ThopEasyPlus.MainWindow
{
    /// <summary>
    /// Interaction logic for ProgressDialogView.xaml
    /// </summary>
    public partial class ProgressDialogView : UserControl
    {
        /// <summary>
        /// Loads the empty XAML body; the control has no content or logic of its own.
        /// </summary>
        public ProgressDialogView()
        {
            InitializeComponent();
        }
    }
}
