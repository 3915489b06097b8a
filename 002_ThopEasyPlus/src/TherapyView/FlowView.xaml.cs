/*
 * Code-behind for the flow view. Its Loaded handler lets the view model initialise itself as if
 * the main window had just finished loading.
 */
using System.Windows;
using System.Windows.Controls;
using ThopEasyPlus.MainWindow;

namespace ThopEasyPlus.TherapyView
{
    public partial class FlowView : UserControl
    {
        public FlowView()
        {
            InitializeComponent();
        }

        #region Other Event Handlers

        private void FlowView_Loaded(object sender, RoutedEventArgs e)
        {
            // If DataContext is not a FlowViewModel, nothing happens. Otherwise the view model's
            // main-window-loaded handler is called with fresh command data, no parameter and
            // success set to true.
            var flowViewModel = DataContext as FlowViewModel;
            if (flowViewModel != null)
            {
                flowViewModel.OnPostPerform(new MainWindowLoadedCommandData(), null,
                    true);
            }
        }

        #endregion Other Event Handlers
    }
}
