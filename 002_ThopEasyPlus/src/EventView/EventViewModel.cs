/*
 * Shows, for the event or moment selected, the pressure, flow and fluid readings that the data
 * tables return for that time stamp, and offers arrow-key stepping through events. The constructor
 * resolves shared services and registers the instance with the command handler, selection handler
 * and data context, and Dispose removes those registrations again. Selecting an event is turned
 * into a MeasurementTime selection, which looks up the three readings, formats them and shows the
 * latest of their time stamps. Loading data shows the pressure value, and a new document blanks
 * every reading and resets the tumbler container.
 */
namespace ThopEasyPlus.EventView
{
	using System;
	using System.Linq;
	using System.Windows.Input;
	using GalaSoft.MvvmLight;
	using GalaSoft.MvvmLight.Command;
	using Meltenex.Infrastructure.Commanding;
	using Meltenex.Infrastructure.DataContext;
	using Meltenex.Infrastructure.Selection;
	using Meltenex.Infrastructure.UserNotification;
	using CommonServiceLocator;
	using ThopEasyPlus.DataModel;
	using ThopEasyPlus.Pane;
	using ThopEasyPlus.Settings;
	using ThopEasyPlusRes;

	/// <summary>
	/// Defines an event view model.
	/// </summary>
	public class EventViewModel : ToolViewModel, 
		IDataAddedRegistrar<ITherapyData>,
		IDataTableClearedRegistrar<IEventTable>,
		ISelectionSetSelectedObject<IEventData>, 
		ISelectionSetSelectedObject<MeasurementTime>,
		ICommandPerformRegistrar<ChangePressureUnitCommandData>,
		ICommandPostPerformRegistrar<NewDocumentCommandData>
	{
		/// <summary>
		/// Creates a new instance of event view model.
		/// </summary>
		public EventViewModel()
		{
			this.ContentId = Constants.EventViewContentId;
			this.Name = "EventView";
			this.Title = "Event View";
			this.SelectedEventDescription = EventViewRes.SelectedEventEmpty;
			// The fluid panel starts visible, and OnDataAdded later decides it by therapy type.
			this.IsFluidVisible = true;

			// In design mode no services are resolved, so dataContext, EventTumblerContainer and
			// PreviewKeyDownCommand stay null there.
			if (!this.IsInDesignMode)
			{
				ServiceLocator.Current.GetInstance<ICommandHandler>().AddRegistrar(this);
				this.dataContext = ServiceLocator.Current.GetInstance<IDataContext>();
				this.selectionHandler = ServiceLocator.Current.GetInstance<ISelectionHandler>();
				this.userNotification = ServiceLocator.Current.GetInstance<IUserNotification>();
				// The container is built only after the three services it takes have been
				// resolved.
				this.EventTumblerContainer = new EventTumblerContainer(this.dataContext, this.selectionHandler, this.userNotification);
				// Registration follows the dataContext assignment because selection callbacks read
				// dataContext through the lookup helpers.
				this.selectionHandler.AddRegistrar(this);
				this.dataContext.AddRegistrar(this);
				this.PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(this.OnPreviewKeyDown);
				this.PressureUnit = SettingsReader.GetSavedPressureUnitOrDefault();
				// The pressure value stays hidden until OnDataAdded or a selection with a pressure
				// reading shows it.
				this.IsPressureValueVisible = false;
			}
		}

		/// <summary>
		/// Gets the EventTumblerContainer.
		/// </summary>
		public EventTumblerContainer EventTumblerContainer { get; private set; }

		/// <summary>
		/// Gets the PreviewKeyDownCommand.
		/// </summary>
		public RelayCommand<KeyEventArgs> PreviewKeyDownCommand { get; private set; }

		/// <summary>
		/// Gets or sets the PressureUnit to display.
		/// </summary>
		public PressureUnit PressureUnit 
		{
			get 
			{ 
				return this.pressureUnit; 
			}
			set 
			{ 
				this.pressureUnit = value;
				// Unlike most setters here, this one raises the change notification on every
				// assignment, even when the value is unchanged.
				this.RaisePropertyChanged(() => this.PressureUnit);
			}
		}

		/// <summary>
		/// Gets the selected event description.
		/// </summary>
		public string SelectedEventDescription 
		{
			get
			{ 
				return this.selectedEventDescription; 
			}

			private set
			{
				// A notification is raised only when the text actually changes.
				if (this.selectedEventDescription != value)
				{
					this.selectedEventDescription = value;
					this.RaisePropertyChanged(() => this.SelectedEventDescription);
				}
			}
		}

		/// <summary>
		/// Gets the value for the tracking time.
		/// </summary>
		public string TrackingTime 
		{
			get
			{ 
				return this.trackingTime; 
			}
			private set
			{
				if (this.trackingTime != value)
				{
					this.trackingTime = value;
					this.RaisePropertyChanged(() => this.TrackingTime);
				}
			}
		}

		/// <summary>
		/// Gets the value for the tracking pressure.
		/// </summary>
		public double TrackingPressure	
		{
			get
			{ 
				return this.trackingPressure; 
			}
			private set
			{
				// Because NaN never equals NaN, assigning NaN while the field already holds NaN
				// still raises a notification each time.
				if (this.trackingPressure != value)
				{
					this.trackingPressure = value;
					this.RaisePropertyChanged(() => this.TrackingPressure);
				}
			}
		}

		/// <summary>
		/// Gets the value for the tracking flow.
		/// </summary>
		public string TrackingFlow
		{
			get
			{ 
				return this.trackingFlow; 
			}
			private set
			{
				if (this.trackingFlow != value)
				{
					this.trackingFlow = value;
					this.RaisePropertyChanged(() => this.TrackingFlow);
				}
			}
		}

		/// <summary>
		/// Gets the value for the tracking fluid.
		/// </summary>
		public string TrackingFluid
		{
			get
			{ 
				return this.trackingFluid; 
			}
			private set
			{
				if (this.trackingFluid != value)
				{
					this.trackingFluid = value;
					this.RaisePropertyChanged(() => this.TrackingFluid);
				}
			}
		}

		/// <summary>
		/// Gets or sets if the panel for the fluid value is visible.
		/// </summary>
		public bool IsFluidVisible
		{
			get
			{
				return this.isFluidVisible;
			}
			set
			{
				this.isFluidVisible = value;
				this.RaisePropertyChanged(() => this.IsFluidVisible);
			}
		}

		/// <summary>
		/// Gets or sets if pressure value is visible.
		/// </summary>
		public bool IsPressureValueVisible
		{
			get
			{
				return this.isPressureValueVisible;
			}
			set
			{
				if (value != this.isPressureValueVisible)
				{
					this.isPressureValueVisible = value;
					this.RaisePropertyChanged(() => this.IsPressureValueVisible);
				}
			}
		}

		/// <inheritdoc/>
		public void OnTableCleared(IEventTable table)
		{
			// Only the description changes, and the tracking readings keep their last values.
			this.SelectedEventDescription = EventViewRes.EventNotSelectedDescription;
		}

		/// <inheritdoc/>
		public void OnDataAdded(ITherapyData data)
		{
			// The fluid panel is shown only for the ThopazPlus therapy type, and any other type
			// hides it.
			this.IsFluidVisible = data.TherapyType == TherapyLogAndPmpFileHandling.PumpType.ThopazPlus;
			this.IsPressureValueVisible = true;
		}

		/// <inheritdoc/>
		public void SetSelectedObject(object sender, IEventData selectedObject)
		{
			// For a non-null event, the readings are refreshed through the MeasurementTime
			// overload before the description is set. For null, only the description is reset and
			// the readings keep their previous values.
			if (selectedObject != null)
			{
				var time = new MeasurementTime { TimeStamp = selectedObject.TimeStamp };
				this.SetSelectedObject(this, time);
				this.SelectedEventDescription = selectedObject.EventDescription;
			}
			else
			{
				this.SelectedEventDescription = EventViewRes.SelectedEventEmpty;
			}
		}

		/// <inheritdoc/>
		public void SetSelectedObject(object sender, MeasurementTime measurementTime)
		{
			var timeStamp = measurementTime.TimeStamp;

			DateTime timeOfMeasurementPressureValue;
			// A time stamp with no pressure row yields NaN, which hides the pressure value.
			double pressureValue = this.GetMeasuredPressureValue(timeStamp, out timeOfMeasurementPressureValue);
			this.TrackingPressure = pressureValue;
			this.IsPressureValueVisible = !double.IsNaN(pressureValue);

			DateTime timeOfMeasurementFlowValue;
			double flowValue = this.GetFlowValue(timeStamp, out timeOfMeasurementFlowValue);
			// For example, 12.34 becomes "12.3 [ml/min]", and NaN, meaning no flow row, becomes an
			// empty string.
			string flowDescription = this.FormatMeasuredValueForOutput(flowValue, "[ml/min]");
			this.TrackingFlow = flowDescription;

			DateTime timeOfMeasurementFluidValue;
			double fluidValue = this.GetFluidValue(timeStamp, out timeOfMeasurementFluidValue);
			string fluidDescription = this.FormatMeasuredValueForOutput(fluidValue, "[ml]");
			this.TrackingFluid = fluidDescription;

			// A missing reading reports DateTime.MinValue, so it never wins over a real one. If
			// all three are missing, the date text falls back to the not-selected text.
			DateTime highestDate = this.SelectHighestDate(timeOfMeasurementPressureValue, timeOfMeasurementFlowValue, timeOfMeasurementFluidValue);
			string dateDescription = this.FormatDateForOutput(highestDate);
			this.TrackingTime = dateDescription;
		}

		/// <inheritdoc/>
		public void OnPostPerform(NewDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
		{
			// Pressure is hidden and set to NaN, flow and fluid become empty text, and MinValue
			// makes the date show the not-selected text.
			this.IsPressureValueVisible = false;
			this.TrackingFlow = this.FormatMeasuredValueForOutput(double.NaN, "[ml/min]");
			this.TrackingFluid = this.FormatMeasuredValueForOutput(double.NaN, "[ml]");
			this.TrackingPressure = double.NaN;
			this.TrackingTime = this.FormatDateForOutput(DateTime.MinValue);
			this.EventTumblerContainer.Reset();
		}

		/// <inheritdoc/>
		public bool OnPerform(ChangePressureUnitCommandData commandData, object commandParameter, bool commandPerformSuccess)
		{
			this.PressureUnit = commandData.PressureUnit;
			// The incoming success flag is returned unchanged, so this registrar never causes a
			// command to fail.
			return commandPerformSuccess;
		}

		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			// This mirrors the constructor, because nothing was registered or created in design
			// mode.
			if (!this.IsInDesignMode)
			{
				ServiceLocator.Current.GetInstance<ICommandHandler>().RemoveRegistrar(this);
				this.dataContext.RemoveRegistrar(this);
				ServiceLocator.Current.GetInstance<ISelectionHandler>().RemoveRegistrar(this);
				this.EventTumblerContainer.Dispose();
			}
			base.Dispose(disposing);
		}

		private void OnPreviewKeyDown(KeyEventArgs keyEventArgs)
		{
			// Right and Down select the next event, and Left and Up select the previous one. Other
			// keys are ignored, and the event is not marked handled.
			if (keyEventArgs.Key == Key.Right || keyEventArgs.Key == Key.Down)
			{
				this.EventTumblerContainer.SelectNextEvent();
			}
			else if (keyEventArgs.Key == Key.Left || keyEventArgs.Key == Key.Up)
			{
				this.EventTumblerContainer.SelectPreviousEvent();
			}
		}

		private double GetMeasuredPressureValue(DateTime timeStamp, out DateTime timeOfMeasurement)
		{
			// NaN and MinValue are the "no reading" markers that the callers test for.
			double measuredPressureValue = double.NaN;
			timeOfMeasurement = DateTime.MinValue;
			var measuredPressureData = this.dataContext.MeasuredPressureTable.GetMeasuredPressureData(timeStamp);
			if (measuredPressureData != null)
			{
				measuredPressureValue = measuredPressureData.PressureData;
				timeOfMeasurement = measuredPressureData.TimeStamp;
			}
			return measuredPressureValue;
		}

		private string FormatMeasuredValueForOutput(double value, string unitOfMeasurement)
		{
			string description;
			if (double.IsNaN(value))
			{
				description = string.Empty;
			}
			else
			{
				// "0.#" keeps at most one decimal and drops a zero fraction, so 5.0 gives "5" and
				// 2.46 gives "2.5". The decimal separator follows the current culture.
				description = string.Format("{0:0.#} {1}", value, unitOfMeasurement);
			}
			return description;
		}

		private string FormatDateForOutput(DateTime date)
		{
			string description;
			// MinValue acts as the "no date" marker produced by the lookup helpers and the reset.
			if (date == DateTime.MinValue)
			{
				description = EventViewRes.DateTimeNotSelected;
			}
			else
			{
				// Parts are not zero-padded, so day 5, month 3, 9 hours, 7 minutes and 3 seconds
				// show as "5.3." followed by the year and "9:7:3".
				description = string.Format(
					"{0}: {1}.{2}.{3} {4}: {5}:{6}:{7}", 
					EventViewRes.Date, 
					date.Day, 
					date.Month, 
					date.Year, 
					EventViewRes.Time, 
					date.Hour, 
					date.Minute, 
					date.Second);
			}
			return description;
		}

		/// <summary>
		/// This follows the same pattern as the pressure lookup, giving NaN and MinValue when the
		/// flow table has no row.
		/// </summary>
		private double GetFlowValue(DateTime timeStamp, out DateTime timeOfMeasurement)
		{
			double measuredFlowValue = double.NaN;
			timeOfMeasurement = DateTime.MinValue;
			var measuredFlowData = this.dataContext.FlowTable.GetFlowData(timeStamp);
			if (measuredFlowData != null)
			{
				measuredFlowValue = measuredFlowData.FlowData;
				timeOfMeasurement = measuredFlowData.TimeStamp;
			}
			return measuredFlowValue;
		}

		/// <summary>
		/// This follows the same pattern for the fluid table, giving NaN and MinValue when no row
		/// is found.
		/// </summary>
		private double GetFluidValue(DateTime timeStamp, out DateTime timeOfMeasurement)
		{
			double measuredFluidValue = double.NaN;
			timeOfMeasurement = DateTime.MinValue;
			var measuredFluidData = this.dataContext.FluidTable.GetFluidData(timeStamp);
			if (measuredFluidData != null)
			{
				measuredFluidValue = measuredFluidData.FluidData;
				timeOfMeasurement = measuredFluidData.TimeStamp;
			}
			return measuredFluidValue;
		}

		private DateTime SelectHighestDate(params DateTime[] dates)
		{
			// An empty array yields MinValue. Otherwise, sorting by ticks and taking the last
			// element returns the latest date.
			var selectedDate = DateTime.MinValue;
			if (dates.Any())
			{
				selectedDate = dates
					.OrderBy(date => date.Ticks)
					.Last();
			}
			return selectedDate;
		}

		/// <summary>
		/// These services are resolved once in the constructor. They stay null in design mode.
		/// </summary>
		private readonly IDataContext dataContext;
		private readonly ISelectionHandler selectionHandler;
		private readonly IUserNotification userNotification;
		private string selectedEventDescription;
		private string trackingTime;
		private double trackingPressure;
		private string trackingFlow;
		private string trackingFluid;
		private bool isFluidVisible;
		private bool isPressureValueVisible;
		private PressureUnit pressureUnit;
	}
}
