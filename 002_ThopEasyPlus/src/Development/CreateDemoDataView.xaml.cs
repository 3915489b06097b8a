using System.Windows.Controls;

namespace ThopEasyPlus.Development
{
    /// <summary>
    /// Interaction logic for CreateDemoDataView.xaml
    /// </summary>
    public partial class CreateDemoDataView : UserControl
    {
        /// <summary>
        /// Code-behind with nothing beyond the XAML setup.
        /// </summary>
        public CreateDemoDataView()
        {
            InitializeComponent();
        }
    }
}
