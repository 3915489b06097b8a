using System.Windows.Input;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Wpf;

using ThopEasyPlus.WpfHelpers;

namespace ThopEasyPlus.GraphView
{
	/// <summary>
	/// This widget moves the graph to the position where the mouse was down.
	/// </summary>
	public class ScrollWidget : IWidget
	{
		#region Member fields

		/// <summary>
		/// Drags the plot horizontally with the left mouse button; only the time axis is panned.
		/// </summary>
		private readonly DateTimeAxis dateTimeAxis;
		private readonly LinearAxis linearAxisKPa;
		private readonly LinearAxis linearAxisMlMin;
		private ScreenPoint startPoint;
		private bool isLeftMouseButtonDown;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ScrollWidget"/> class.
		/// </summary>
		/// <param name="dateTimeAxis">The date time axis.</param>
		/// <param name="linearAxisKPa">The linear axis kPa.</param>
		/// <param name="linearAxisMlMin">The linear axis ml min.</param>
		public ScrollWidget(DateTimeAxis dateTimeAxis, LinearAxis linearAxisKPa, LinearAxis linearAxisMlMin)
		{
			this.dateTimeAxis = dateTimeAxis;
			this.linearAxisKPa = linearAxisKPa;
			this.linearAxisMlMin = linearAxisMlMin;
			this.isLeftMouseButtonDown = false;
		}

		#endregion

		#region IWidget Members

		/// <summary>
		/// Called when [key down].
		/// </summary>
		/// <param name="eventArgs">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
		public void OnKeyDown(KeyEventArgs eventArgs)
		{
			// no support for key down
		}

		/// <summary>
		/// Called when [key up].
		/// </summary>
		/// <param name="eventArgs">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
		public void OnKeyUp(KeyEventArgs eventArgs)
		{
			// no support for key up
		}

		/// <summary>
		/// Called when [mouse down].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="OxyPlot.OxyMouseEventArgs"/> instance containing the event data.</param>
		public void OnMouseDown(object sender, OxyMouseDownEventArgs eventArgs)
		{
			if (eventArgs.ChangedButton == OxyMouseButton.Left)
			{
				this.isLeftMouseButtonDown = true;
				this.startPoint = eventArgs.Position;
				// The grabbing cursor overrides every cursor in the app until the left button is
				// released.
				Mouse.OverrideCursor = GrabbingHandCursor.GetCursor();
			}
		}

		/// <summary>
		/// Called when [mouse move].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="OxyPlot.OxyMouseEventArgs"/> instance containing the event data.</param>
		public void OnMouseMove(object sender, OxyMouseEventArgs eventArgs)
		{
			var plotView = sender as Plot;

			// Moves are ignored unless the left button went down on this widget.
			if (plotView != null && this.isLeftMouseButtonDown)
			{
				// Panning is enabled only for the duration of this call, so the plot's built-in
				// interaction cannot pan the axes otherwise.
				this.dateTimeAxis.IsPanEnabled = true;
				this.linearAxisKPa.IsPanEnabled = true;
				this.linearAxisMlMin.IsPanEnabled = true;

				// Pans by the difference between the last and current point; the value axes keep
				// their range.
				this.dateTimeAxis.Pan(this.startPoint, eventArgs.Position);

				this.dateTimeAxis.IsPanEnabled = false;
				this.linearAxisKPa.IsPanEnabled = false;
				this.linearAxisMlMin.IsPanEnabled = false;

				plotView.InvalidatePlot(true);

				// The start point advances every move, so each pan applies only the change since
				// the last event.
				this.startPoint = eventArgs.Position;
			}
		}

		/// <summary>
		/// Called when [mouse up].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="OxyPlot.OxyMouseEventArgs"/> instance containing the event data.</param>
		public void OnMouseUp(object sender, OxyMouseEventArgs eventArgs)
		{
			if (this.isLeftMouseButtonDown)
			{
				this.isLeftMouseButtonDown = false;
				// Clears the override so that normal cursors return.
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Called when [mouse wheel].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="System.Windows.Input.MouseWheelEventArgs"/> instance containing the event data.</param>
		public void OnMouseWheel(object sender, MouseWheelEventArgs eventArgs)
		{
			// no support for mouse wheel
		}

		#endregion
	}
}
