using System.Windows;
using System.Windows.Controls;

namespace ThopEasyPlus.Settings
{
  /// <summary>
  /// Interaction logic for SettingsView.xaml
  /// </summary>
  public partial class SettingsView : UserControl
  {
    public SettingsView()
    {
      InitializeComponent();
    }
  }
}
