namespace ThopEasyPlus.TherapyView
{
	using System.Windows;
	using System.Windows.Controls;
	using ThopEasyPlus.MainWindow;

	/// <summary>
	/// Interaction logic for PressureView.xaml
	/// </summary>
	public partial class PressureView : UserControl
	{
		/// <summary>
		/// Creates a new instance of PressureView.
		/// </summary>
		public PressureView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Replays the main-window-loaded post-perform on the view model, so a PressureView created
		/// after the data was announced still refreshes; it does nothing when the DataContext is
		/// not a PressureViewModel.
		/// </summary>
		private void PressureView_Loaded(object sender, RoutedEventArgs e)
		{
			// The pressure view might be loaded later than the notification, that there are new values.
			var viewModel = this.DataContext as PressureViewModel;
			if (viewModel != null)
			{
				viewModel.OnPostPerform(new MainWindowLoadedCommandData(), null, true);
			}
		}
	}
}
