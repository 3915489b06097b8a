/*
 * Code-behind that only loads the version view's XAML content.
 */
using System.Windows.Controls;

namespace ThopEasyPlus.Help
{
    public partial class ShowVersionView : UserControl
    {
        public ShowVersionView()
        {
            InitializeComponent();
        }
    }
}
