/*
 * Code-behind for a WPF user control whose constructor only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// Interaction logic for ReadInfoDataView.xaml
    /// </summary>
    public partial class ReadInfoDataView : UserControl
    {
        public ReadInfoDataView()
        {
            InitializeComponent();
        }
    }
}
