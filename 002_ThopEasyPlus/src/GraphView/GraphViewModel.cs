/*
 * Draws therapy data over time in an OxyPlot chart. Measured pressure is a line and preset
 * pressure a filled band, both on a left axis, while flow and fluid are lines on two right axes. A
 * draggable vertical tracking line and black canister-change markers sit on top. Rows arrive one
 * at a time through the data-context registrar callbacks; after a document is created, opened or
 * loaded, the post-perform handlers rescale the axes, add marker lines and extra points around
 * start, set, error and stop events, and convert pressure into the chosen unit from a kPa
 * snapshot. Mouse, wheel and key input goes to a widget list that tool commands add to and remove
 * from. Moving the tracking line selects the closest event and a measurement time, and selecting
 * an event moves the line.
 */
namespace ThopEasyPlus.GraphView
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using GalaSoft.MvvmLight.Command;
    using log4net;
    using Meltenex.Infrastructure.Commanding;
    using Meltenex.Infrastructure.DataContext;
    using Meltenex.Infrastructure.Selection;
    using CommonServiceLocator;
    using OxyPlot;
    using OxyPlot.Annotations;
    using OxyPlot.Axes;

    using ThopEasyPlus.DataModel;
    using ThopEasyPlus.Development;
    using ThopEasyPlus.MainWindow;
    using ThopEasyPlus.Pane;
    using ThopEasyPlus.Settings;
    using ThopEasyPlus.TherapyLogAndPmpFileHandling;
    using ThopEasyPlus.Utilities;
    using ThopEasyPlus.WpfHelpers;

    using ThopEasyPlusRes;

    /// <summary>
    /// Each listed interface is a callback contract with the data context, the command handler or
    /// the selection handler. The constructor registers with all three only outside design mode,
    /// and Dispose removes the same three registrations.
    /// </summary>
    [ResourceNotNeeded]
    public class GraphViewModel :
        PaneViewModel,
        IDataAddedRegistrar<IFlowData>,
        IDataAddedRegistrar<IFluidData>,
        IDataAddedRegistrar<IMeasuredPressureData>,
        IDataAddedRegistrar<IPresetPressureData>,
        IDataAddedRegistrar<ITherapyData>,
        IDataTableClearedRegistrar<IFlowTable>,
        IDataTableClearedRegistrar<IFluidTable>,
        IDataTableClearedRegistrar<IMeasuredPressureTable>,
        IDataTableClearedRegistrar<IPresetPressureTable>,
        IDataTableClearedRegistrar<IEventTable>,
        ICommandPerformRegistrar<ZoomXToolData>,
        ICommandPerformRegistrar<ZoomYToolData>,
        ICommandPerformRegistrar<ZoomOutCommandData>,
        ICommandPerformRegistrar<ResetZoomCommandData>,
        ICommandPerformRegistrar<CenterTrackingLineCommandData>,
        ICommandPerformRegistrar<ScrollToolData>,
        ICommandPerformRegistrar<ChangePressureUnitCommandData>,
        ICommandPostPerformRegistrar<NewDocumentCommandData>,
        ICommandPostPerformRegistrar<CreateDemoDataCommandData>,
        ICommandPostPerformRegistrar<OpenDocumentCommandData>,
        ICommandPostPerformRegistrar<MainWindowLoadedCommandData>,
        ISelectionSetSelectedObject<IEventData>
    {
        /// <summary>
        /// The thin width is used for flow, measured pressure and canister markers; the thick one
        /// for fluid and the tracking line.
        /// </summary>
        private const double ThinLineThickness = 1.0;
        private const double ThickLineThickness = 2.0;

        /// <summary>
        /// Within this class it is used only when a set-pressure event cannot be added to the
        /// preset band.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IDataContext dataContext;
        private readonly ISelectionHandler selectionHandler;
        /// <summary>
        /// The single model the view renders; every axis, series and annotation below is added to
        /// it in the constructor. InvalidatePlot(true) asks for a data update after point lists
        /// change, while false only redraws.
        /// </summary>
        private readonly PlotModel plotModel;
        /// <summary>
        /// The tracking line. It is the only annotation this class creates with Selectable true,
        /// which is how OnTableCleared(IEventTable) tells it apart from the canister markers.
        /// </summary>
        private readonly LineAnnotation lineAnnotation;
        private readonly LinearAxis linearAxisPressure;
        /// <summary>
        /// Flow axis on the inner right tier; IsFlowChecked removes it from the plot and adds it
        /// back.
        /// </summary>
        private readonly LinearAxis linearAxisMlMin;
        /// <summary>
        /// Fluid axis on the outer right tier; IsFluidChecked and IsFluidVisible remove it from the
        /// plot and add it back.
        /// </summary>
        private readonly LinearAxis linearAxisMl;
        private readonly DateTimeAxis dateTimeAxis;
        private readonly OxyPlot.Series.LineSeries lineSeriesFlow = new OxyPlot.Series.LineSeries();
        private readonly OxyPlot.Series.LineSeries lineSeriesMeasuredPressure = new OxyPlot.Series.LineSeries();
        private readonly OxyPlot.Series.LineSeries lineSeriesFluid = new OxyPlot.Series.LineSeries();
        private readonly SliderSettings fluidSliderSettings;
        private readonly SliderSettings flowSliderSettings;
        private readonly SliderSettings pressureSliderSettings;
        /// <summary>
        /// Time-axis zoom bounds shared with ZoomWheelWidget; SetAxisMaximaOnInitialValues
        /// overwrites both limits from the loaded data's span.
        /// </summary>
        private readonly DateTimeAxisZoomRange dateTimeAxisZoomRange;
        /// <summary>
        /// Preset pressure is drawn as a band between Points (the value) and Points2 (the
        /// baseline). Every code path here adds to both lists in pairs at the same timestamps or
        /// clears both. Only Points is converted between pressure units.
        /// </summary>
        private readonly OxyPlot.Series.AreaSeries areaSeriesSetPressure = new OxyPlot.Series.AreaSeries();
        /// <summary>
        /// Input handlers kept in the order they were added, with input dispatched from the end
        /// backwards. The two wheel widgets are added at construction and no handler removes their
        /// types. Zoom and scroll tool widgets come and go with their toggle commands.
        /// </summary>
        private readonly IList<IWidget> widgetList;
        /// <summary>
        /// Set as Mouse.OverrideCursor for the whole drag of the tracking line and cleared on
        /// release.
        /// </summary>
        private readonly Cursor grabbingHandCursor;

        /// <summary>
        /// Convert maps a kPa value into the current PressureUnit and ConvertBack maps a value in
        /// that unit back to kPa. Pressure data and limits are held in kPa and converted where they
        /// meet the axis or sliders.
        /// </summary>
        private readonly PressureUnitToUnitSymbolConverter pressureUnitToUnitSymbolConverter;
        private readonly KiloPascalToPressureUnitConverter kiloPascalToPressureUnitConverter;

        /// <summary>
        /// Upper bounds for zoom-out and for the slider range limits. The pressure bound is in kPa;
        /// flow and fluid are in their own axis units. They start at the defaults and are
        /// recalculated from the tables when a document is loaded.
        /// </summary>
        private double absoluteMeasuredPressureAxisMaximum;
        private double absoluteFlowAxisMaximum;
        private double absoluteFluidAxisMaximum;
        /// <summary>
        /// Current slider maxima in displayed units; the pressure one is in the current pressure
        /// unit.
        /// </summary>
        private double pressureSliderMaxValue;
        private double flowSliderMaxValue;
        private double fluidSliderMaxValue;
        /// <summary>
        /// True from a left press on the tracking line until the next release, so SetSelectedObject
        /// does not pull the line onto the selected event mid-drag.
        /// </summary>
        private bool draggingLineAnnotation;
        private bool isFluidVisible;
        private bool isOxyPlotFocused;
        private PressureUnit pressureUnit;
        /// <summary>
        /// The kPa range handed to the pressure SliderSettings at construction.
        /// </summary>
        private double originalPressureSliderMinRangeLimit;
        private double originalPressureSliderMaxRangeLimit;

        /// <summary>
        /// Last thumb, minimum and maximum pressure slider values in kPa, captured by the pressure
        /// slider setters. A unit change restates the sliders from these rather than from values
        /// already expressed in the old unit.
        /// </summary>
        private double currentThumbValueInKPa;
        private double currentMinValueInKPa;
        private double currentMaxValueInKPa;
        /// <summary>
        /// kPa snapshots of the measured-pressure and preset-band points. An empty list means
        /// ConvertToCurrentPressureUnit takes a fresh snapshot of the series, which is why every
        /// document handler clears both first.
        /// </summary>
        private IList<DataPoint> originalMeasuredPressurePoints = new List<DataPoint>();
        private IList<DataPoint> originalPresetPressurePoints = new List<DataPoint>();


        /// <summary>
        /// Builds the whole plot and wires input. In design mode no services are resolved and
        /// nothing registers, so dataContext and selectionHandler stay null.
        /// </summary>
        public GraphViewModel()
        {
            this.plotModel = new PlotModel();
            this.dateTimeAxis = new DateTimeAxis { Position = AxisPosition.Bottom, IntervalType = DateTimeIntervalType.Auto };
            
            this.Title = GraphViewRes.GraphViewPanelTitle;
            this.ContentId = Constants.GraphViewContentId;

            if (!this.IsInDesignMode)
            {
                this.dataContext = ServiceLocator.Current.GetInstance<IDataContext>();
                this.selectionHandler = ServiceLocator.Current.GetInstance<ISelectionHandler>();
                

                // After this, the data context, selection handler and command handler call the
                // registrar methods below; Dispose undoes all three.
                this.dataContext.AddRegistrar(this);
                this.selectionHandler.AddRegistrar(this);
                ServiceLocator.Current.GetInstance<ICommandHandler>().AddRegistrar(this);
            }

            this.grabbingHandCursor = GrabbingHandCursor.GetCursor();

            this.IsFluidVisible = true;

            this.pressureUnitToUnitSymbolConverter = new PressureUnitToUnitSymbolConverter();
            this.kiloPascalToPressureUnitConverter = new KiloPascalToPressureUnitConverter();

            // Read before the axes are configured, because the pressure axis unit label below and
            // every later conversion depend on it.
            this.pressureUnit = SettingsReader.GetSavedPressureUnitOrDefault();

            // These are defaults until a document supplies data; the slider maxima start equal to
            // them.
            this.absoluteMeasuredPressureAxisMaximum = Constants.PressureSliderDefaultMaxValueInKPa;
            this.absoluteFlowAxisMaximum = Constants.FlowSliderDefaultMaxValue;
            this.absoluteFluidAxisMaximum = Constants.FluidSliderDefaultMaxValue;

            this.pressureSliderMaxValue = this.absoluteMeasuredPressureAxisMaximum;
            this.flowSliderMaxValue = this.absoluteFlowAxisMaximum;
            this.fluidSliderMaxValue = this.absoluteFluidAxisMaximum;

            this.dateTimeAxis.Angle = -30.0;
            this.dateTimeAxis.AxisTickToLabelDistance = 20.0;
            this.dateTimeAxis.StringFormat = "dd.MM. HH:mm";
            this.dateTimeAxis.MajorGridlineColor = OxyColor.FromUInt32(Constants.TimeGridColor);
            this.dateTimeAxis.MajorGridlineStyle = LineStyle.Solid;
            // The 0.01 maximum padding is reused by SetAxisMaximaOnInitialValues to stretch both
            // zoom limits by one percent.
            this.dateTimeAxis.MaximumPadding = 0.01;
            this.dateTimeAxis.MinimumPadding = 0.01;

            this.linearAxisMlMin = new LinearAxis { Position = AxisPosition.Right };
            this.linearAxisMlMin.MajorGridlineColor = OxyColor.FromUInt32(Constants.FlowGridColor);
            this.linearAxisMlMin.MajorGridlineStyle = LineStyle.Solid;
            this.linearAxisMlMin.MinorTickSize = 0;
            this.linearAxisMlMin.Minimum = 0;
            this.linearAxisMlMin.Title = GraphViewRes.AxisFlowTitle;
            this.linearAxisMlMin.Unit = GraphViewRes.AxisFlowUnit;
            this.linearAxisMlMin.Key = Constants.FlowAxisKey;
            // Tier 0 places the flow axis next to the plot area; the fluid axis uses tier 1 and
            // sits beyond it on the same side.
            this.linearAxisMlMin.PositionTier = 0;

            this.linearAxisMl = new LinearAxis { Position = AxisPosition.Right };
            this.linearAxisMl.MajorGridlineColor = OxyColor.FromUInt32(Constants.FluidGridColor);
            this.linearAxisMl.MajorGridlineStyle = LineStyle.Solid;
            this.linearAxisMl.MinorTickSize = 0;
            this.linearAxisMl.Minimum = 0;
            this.linearAxisMl.Title = GraphViewRes.AxisFluidTitle;
            this.linearAxisMl.Unit = GraphViewRes.AxisFluidUnit;
            this.linearAxisMl.Key = Constants.FluidAxisKey;
            this.linearAxisMl.PositionTier = 1;

            this.linearAxisPressure = new LinearAxis { Position = AxisPosition.Left };
            this.linearAxisPressure.MajorGridlineColor = OxyColor.FromUInt32(Constants.PressureGridColor);
            this.linearAxisPressure.MajorGridlineStyle = LineStyle.Solid;
            this.linearAxisPressure.MinorTickSize = 0;
            this.linearAxisPressure.Minimum = 0;
            this.linearAxisPressure.Title = GraphViewRes.AxisPressureTitle;
            // Unit label follows the saved unit; ConvertToCurrentPressureUnit sets it again on
            // each unit change.
            this.linearAxisPressure.Unit =
                this.pressureUnitToUnitSymbolConverter.Convert(
                    this.pressureUnit);
            this.linearAxisPressure.Key = Constants.PressureAxisKey;

            this.areaSeriesSetPressure.Color = OxyColor.FromUInt32(Constants.PressureFillColor);
            this.areaSeriesSetPressure.Fill = OxyColor.FromUInt32(Constants.PressureFillColor);
            // Series find their axis by key, so each YAxisKey must match a Key set on one of the
            // axes above.
            this.areaSeriesSetPressure.YAxisKey = Constants.PressureAxisKey;

            this.lineSeriesFluid.YAxisKey = Constants.FluidAxisKey;
            this.lineSeriesFluid.Color = OxyColor.FromUInt32(Constants.FluidLineColor);
            this.lineSeriesFluid.StrokeThickness = ThickLineThickness;

            this.lineSeriesFlow.YAxisKey = Constants.FlowAxisKey;
            this.lineSeriesFlow.Color = OxyColor.FromUInt32(Constants.FlowLineColor);
            this.lineSeriesFlow.StrokeThickness = ThinLineThickness;

            this.lineSeriesMeasuredPressure.YAxisKey = Constants.PressureAxisKey;
            this.lineSeriesMeasuredPressure.Color = OxyColor.FromUInt32(Constants.PressureLineColor);
            this.lineSeriesMeasuredPressure.StrokeThickness = ThinLineThickness;

            this.lineAnnotation = new LineAnnotation();

            this.lineAnnotation.StrokeThickness = ThickLineThickness;
            this.lineAnnotation.Type = LineAnnotationType.Vertical;
            this.lineAnnotation.Layer = AnnotationLayer.AboveSeries;

            // Selectable true is what marks this annotation as the tracking line for the
            // event-table clear.
            this.lineAnnotation.Selectable = true;

            this.lineAnnotation.MouseDown += this.OnLineAnnotationOnMouseDown;
            this.lineAnnotation.MouseMove += this.OnLineAnnotationOnMouseMove;
            this.lineAnnotation.MouseUp += this.OnLineAnnotationOnMouseUp;

            // Series are drawn in the order added, so the fluid and flow lines paint over the
            // preset band, which paints over the measured pressure line. The tracking line is on
            // the AboveSeries layer, over all of them.
            this.plotModel.Axes.Add(this.dateTimeAxis);
            this.plotModel.Axes.Add(this.linearAxisMlMin);
            this.plotModel.Axes.Add(this.linearAxisMl);
            this.plotModel.Axes.Add(this.linearAxisPressure);
            this.plotModel.Series.Add(this.lineSeriesMeasuredPressure);
            this.plotModel.Series.Add(this.areaSeriesSetPressure);
            this.plotModel.Series.Add(this.lineSeriesFluid);
            this.plotModel.Series.Add(this.lineSeriesFlow);
            this.plotModel.Annotations.Add(this.lineAnnotation);

            // Plot-level mouse events go to the widget list; the tracking line's own handlers
            // above deal with presses that land on it.
            this.plotModel.MouseDown += this.OnMouseDown;
            this.plotModel.MouseMove += this.OnMouseMove;
            this.plotModel.MouseUp += this.OnMouseUp;

            // Each setter also invalidates the plot, and IsFlowChecked checks that its axis is
            // present before adding it.
            this.IsPressureChecked = true;
            this.IsFlowChecked = true;
            this.IsSetPressureChecked = true;

            // Built-in panning is off on every axis, so moving the view is left to the widgets.
            this.dateTimeAxis.IsPanEnabled = false;
            this.linearAxisMlMin.IsPanEnabled = false;
            this.linearAxisMl.IsPanEnabled = false;
            this.linearAxisPressure.IsPanEnabled = false;

            // Each SliderSettings ties an axis to the two properties named by the lambdas and to a
            // max and min range limit. Flow and fluid limits are in axis units; the pressure
            // limits are in kPa at this point.
            this.fluidSliderSettings = new SliderSettings(
                this.linearAxisMl,
                this,
                gvm => gvm.FluidSliderThumbValue,
                gvm => gvm.FluidSliderMaxValue,
                this.absoluteFluidAxisMaximum,
                Constants.FluidSliderMinValue);

            this.flowSliderSettings = new SliderSettings(
                this.linearAxisMlMin,
                this,
                gvm => gvm.FlowSliderThumbValue,
                gvm => gvm.FlowSliderMaxValue,
                this.absoluteFlowAxisMaximum,
                Constants.FlowSliderMinValue);

            this.originalPressureSliderMinRangeLimit = Constants.PressureSliderMinValueInKPa;
            this.originalPressureSliderMaxRangeLimit = Constants.PressureSliderDefaultMaxValueInKPa;

            this.pressureSliderSettings = new SliderSettings(
                this.linearAxisPressure,
                this,
                gvm => gvm.PressureSliderThumbValue,
                gvm => gvm.PressureSliderMaxValue,
                this.originalPressureSliderMaxRangeLimit,
                this.originalPressureSliderMinRangeLimit);

            // Zoom limits start from the constants and are replaced per document in
            // SetAxisMaximaOnInitialValues.
            this.dateTimeAxisZoomRange = new DateTimeAxisZoomRange(this.dateTimeAxis, Constants.SmallestZoomRangeInDays, Constants.LargestZoomRangeInDays);

            this.widgetList = new List<IWidget>();
            this.widgetList.Add(new ScrollWheelWidget(this.dateTimeAxis));
            // The zoom wheel receives the time zoom range and all three slider settings, in fluid,
            // flow, pressure order.
            this.widgetList.Add(new ZoomWheelWidget(
                this.dateTimeAxisZoomRange,
                new[] { this.fluidSliderSettings, this.flowSliderSettings, this.pressureSliderSettings }));

            // These commands are exposed for the view's input bindings; each wraps a private
            // handler below.
            this.KeyDownCommand = new RelayCommand<KeyEventArgs>(this.OnKeyDown);
            this.KeyUpCommand = new RelayCommand<KeyEventArgs>(this.OnKeyUp);
            this.MouseWheelCommand = new RelayCommand<MouseWheelEventArgs>(this.OnMouseWheel);
            this.PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(this.OnPreviewKeyDown);
            this.PreviewKeyUpCommand = new RelayCommand<KeyEventArgs>(this.OnPreviewKeyUp);

            // Runs with empty series, so it only sets the axis unit label and leaves both kPa
            // snapshots empty.
            this.ConvertToCurrentPressureUnit();
        }

        public RelayCommand<KeyEventArgs> KeyDownCommand { get; private set; }

        public RelayCommand<KeyEventArgs> KeyUpCommand { get; private set; }

        public RelayCommand<MouseWheelEventArgs> MouseWheelCommand { get; private set; }

        public RelayCommand<KeyEventArgs> PreviewKeyDownCommand { get; private set; }

        public RelayCommand<KeyEventArgs> PreviewKeyUpCommand { get; private set; }

        public PlotModel PlotModel
        {
            get
            {
                return this.plotModel;
            }
        }

        public PressureUnit PressureUnit
        {
            get
            {
                return this.pressureUnit;
            }
        }

        /// <summary>
        /// Visibility is kept on the series' IsVisible instead of a field; the setter asks for a
        /// data update on redraw.
        /// </summary>
        public bool IsPressureChecked
        {
            get
            {
                return this.lineSeriesMeasuredPressure.IsVisible;
            }

            set
            {
                this.lineSeriesMeasuredPressure.IsVisible = value;
                this.RaisePropertyChanged(() => this.IsPressureChecked);

                this.plotModel.InvalidatePlot(true);
            }
        }

        public bool IsSetPressureChecked
        {
            get
            {
                return this.areaSeriesSetPressure.IsVisible;
            }

            set
            {
                this.areaSeriesSetPressure.IsVisible = value;
                this.RaisePropertyChanged(() => this.IsSetPressureChecked);

                this.plotModel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Returns a new brush on every read, in the pressure grid colour.
        /// </summary>
        public SolidColorBrush PressureUiBackgroundColor
        {
            get
            {
                return new SolidColorBrush(Util.Uint32ToColor(Constants.PressureGridColor));
            }
        }

        /// <summary>
        /// Hiding flow also removes its axis, and showing it adds the axis back only when absent,
        /// so repeated sets never add it twice. A re-added axis goes to the end of Axes.
        /// </summary>
        public bool IsFlowChecked
        {
            get
            {
                return this.lineSeriesFlow.IsVisible;
            }

            set
            {
                this.lineSeriesFlow.IsVisible = value;

                if (value)
                {
                    if (this.linearAxisMlMin != null && !this.plotModel.Axes.Contains(this.linearAxisMlMin))
                    {
                        this.plotModel.Axes.Add(this.linearAxisMlMin);
                    }
                }
                else if (this.linearAxisMlMin != null && this.plotModel.Axes.Contains(this.linearAxisMlMin))
                {
                    this.plotModel.Axes.Remove(this.linearAxisMlMin);
                }

                this.RaisePropertyChanged(() => this.IsFlowChecked);

                this.plotModel.InvalidatePlot(false);
            }
        }

        public SolidColorBrush FlowUiBackgroundColor
        {
            get
            {
                return new SolidColorBrush(Util.Uint32ToColor(Constants.FlowGridColor));
            }
        }

        /// <summary>
        /// Handles the fluid axis the same way IsFlowChecked handles the flow axis. It reads and
        /// writes only the series' IsVisible; the isFluidVisible field is set only by
        /// IsFluidVisible.
        /// </summary>
        public bool IsFluidChecked
        {
            get
            {
                return this.lineSeriesFluid.IsVisible;
            }

            set
            {
                this.lineSeriesFluid.IsVisible = value;

                if (value)
                {
                    if (this.linearAxisMl != null && !this.plotModel.Axes.Contains(this.linearAxisMl))
                    {
                        this.plotModel.Axes.Add(this.linearAxisMl);
                    }
                }
                else if (this.linearAxisMl != null && this.plotModel.Axes.Contains(this.linearAxisMl))
                {
                    this.plotModel.Axes.Remove(this.linearAxisMl);
                }

                this.RaisePropertyChanged(() => this.IsFluidChecked);

                this.plotModel.InvalidatePlot(false);
            }
        }

        public SolidColorBrush FluidUiBackgroundColor
        {
            get
            {
                return new SolidColorBrush(Util.Uint32ToColor(Constants.FluidGridColor));
            }
        }

        /// <summary>
        /// Set to true in the constructor and from the therapy type in OnDataAdded(ITherapyData).
        /// It shows or hides the fluid series and axis like IsFluidChecked, then stores the flag
        /// and notifies only IsFluidVisible. That is why the open and load handlers later reassign
        /// IsFluidChecked.
        /// </summary>
        public bool IsFluidVisible
        {
            get
            {
                return this.isFluidVisible;
            }

            set
            {
                this.lineSeriesFluid.IsVisible = value;

                if (value)
                {
                    if (this.linearAxisMl != null && !this.plotModel.Axes.Contains(this.linearAxisMl))
                    {
                        this.plotModel.Axes.Add(this.linearAxisMl);
                    }
                }
                else if (this.linearAxisMl != null && this.plotModel.Axes.Contains(this.linearAxisMl))
                {
                    this.plotModel.Axes.Remove(this.linearAxisMl);
                }

                this.isFluidVisible = value;
                this.RaisePropertyChanged(() => this.IsFluidVisible);

                this.plotModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Converts between the annotation's X, in the axis's day units, and a DateTime. Setting it
        /// moves the line, then publishes the closest event and a MeasurementTime. The timestamp is
        /// read back after the event selection, so any move that selection causes through
        /// SetSelectedObject is reflected.
        /// </summary>
        public DateTime TrackingLinePosition
        {
            get
            {
                return DateTimeAxis.ToDateTime(this.lineAnnotation.X);
            }

            set
            {
                this.lineAnnotation.X = DateTimeAxis.ToDouble(value);

                IEventData newSelectedEvent = this.GetClosestEventToTrackingLine();
                this.selectionHandler.SetSelectedObject(this, newSelectedEvent);

                DateTime lineDate = DateTimeAxis.ToDateTime(this.lineAnnotation.X);

                MeasurementTime measurementTime = new MeasurementTime { TimeStamp = lineDate };
                this.selectionHandler.SetSelectedObject(this, measurementTime);
            }
        }

        /// <summary>
        /// The thumb is the visible top of the pressure axis, in the current unit. The setter
        /// stores the value in kPa through ConvertBack, then converts that forward for the axis
        /// Maximum, so the kPa copy follows each thumb change.
        /// </summary>
        public double PressureSliderThumbValue
        {
            get
            {
                return this.linearAxisPressure.Maximum;
            }

            set
            {
                this.currentThumbValueInKPa = this.kiloPascalToPressureUnitConverter.ConvertBack(value, this.pressureUnit);
                this.linearAxisPressure.Maximum = 
                    this.kiloPascalToPressureUnitConverter.Convert(this.currentThumbValueInKPa, this.pressureUnit);

                this.RaisePropertyChanged(() => this.PressureSliderThumbValue);

                // The grid step is computed from the displayed value, not from kPa.
                this.UpdateMajorStep(this.linearAxisPressure, value);

                this.plotModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Uses the same kPa round trip, stored in currentMaxValueInKPa. The axis Maximum is also
        /// set to the raw value, so a caller that wants the axis lower must set
        /// PressureSliderThumbValue afterwards. OnPerform(ZoomOutCommandData) and the axis-maxima
        /// methods do this.
        /// </summary>
        public double PressureSliderMaxValue
        {
            get
            {
                return this.pressureSliderMaxValue;
            }

            set
            {
                this.currentMaxValueInKPa = this.kiloPascalToPressureUnitConverter.ConvertBack(value, this.pressureUnit);
                this.pressureSliderMaxValue = 
                    this.kiloPascalToPressureUnitConverter.Convert(this.currentMaxValueInKPa, this.pressureUnit);
                this.linearAxisPressure.Maximum = value;

                this.RaisePropertyChanged(() => this.PressureSliderMaxValue);

                this.UpdateMajorStep(this.linearAxisPressure, value);

                this.plotModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// The minimum is stored in the slider settings' MinRangeLimit through the same kPa round
        /// trip; the axis is not touched.
        /// </summary>
        public double PressureSliderMinValue
        {
            get
            {
                return this.pressureSliderSettings.MinRangeLimit;
            }

            set
            {
                this.currentMinValueInKPa = this.kiloPascalToPressureUnitConverter.ConvertBack(value, this.pressureUnit);
                this.pressureSliderSettings.MinRangeLimit =
                    this.kiloPascalToPressureUnitConverter.Convert(this.currentMinValueInKPa, this.pressureUnit);

                this.RaisePropertyChanged(() => this.PressureSliderMinValue);
            }
        }

        /// <summary>
        /// Flow and fluid need no unit conversion, so their thumb and maximum setters write the
        /// axis Maximum directly.
        /// </summary>
        public double FlowSliderThumbValue
        {
            get
            {
                return this.linearAxisMlMin.Maximum;
            }

            set
            {
                this.linearAxisMlMin.Maximum = value;

                this.RaisePropertyChanged(() => this.FlowSliderThumbValue);

                this.UpdateMajorStep(this.linearAxisMlMin, value);

                this.plotModel.InvalidatePlot(false);
            }
        }

        public double FlowSliderMaxValue
        {
            get
            {
                return this.flowSliderMaxValue;
            }

            set
            {
                this.flowSliderMaxValue = value;
                this.linearAxisMlMin.Maximum = value;

                this.RaisePropertyChanged(() => this.FlowSliderMaxValue);

                this.UpdateMajorStep(this.linearAxisMlMin, value);

                this.plotModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Read-only view of the settings' MinRangeLimit. SetAxisMaximaOnInitialValues writes that
        /// limit directly, so it raises this property's notification itself.
        /// </summary>
        public double FlowSliderMinValue
        {
            get
            {
                return this.flowSliderSettings.MinRangeLimit;
            }
        }

        public double FluidSliderThumbValue
        {
            get
            {
                return this.linearAxisMl.Maximum;
            }

            set
            {
                this.linearAxisMl.Maximum = value;

                this.RaisePropertyChanged(() => this.FluidSliderThumbValue);

                this.UpdateMajorStep(this.linearAxisMl, value);

                this.plotModel.InvalidatePlot(false);
            }
        }

        public double FluidSliderMaxValue
        {
            get
            {
                return this.fluidSliderMaxValue;
            }

            set
            {
                this.fluidSliderMaxValue = value;
                this.linearAxisMl.Maximum = value;

                this.RaisePropertyChanged(() => this.FluidSliderMaxValue);

                this.UpdateMajorStep(this.linearAxisMl, value);

                this.plotModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Notifies only on a real change, so key-repeat presses of Shift or Ctrl raise nothing
        /// after the first.
        /// </summary>
        public bool IsOxyPlotFocused
        {
            get
            {
                return this.isOxyPlotFocused;
            }

            set
            {
                if (this.isOxyPlotFocused != value)
                {
                    this.isOxyPlotFocused = value;
                    this.RaisePropertyChanged(() => this.IsOxyPlotFocused);
                }
            }
        }

        public double FluidSliderMinValue
        {
            get
            {
                return this.fluidSliderSettings.MinRangeLimit;
            }
        }

        /// <summary>
        /// Data-context callback for each new row. The point is appended in arrival order, with the
        /// timestamp turned into axis days, and no redraw is requested here.
        /// </summary>
        public void OnDataAdded(IFlowData data)
        {
            this.lineSeriesFlow.Points.Add(DateTimeAxis.CreateDataPoint(data.TimeStamp, data.FlowData));
        }

        public void OnDataAdded(IFluidData data)
        {
            this.lineSeriesFluid.Points.Add(DateTimeAxis.CreateDataPoint(data.TimeStamp, data.FluidData));
        }

        public void OnDataAdded(IMeasuredPressureData data)
        {
            this.lineSeriesMeasuredPressure.Points.Add(
                DateTimeAxis.CreateDataPoint(data.TimeStamp, data.PressureData));
        }

        /// <summary>
        /// Each preset value adds a top point and a zero baseline point at the same time. This
        /// keeps Points and Points2 the same length, so the band fills down to zero.
        /// </summary>
        public void OnDataAdded(IPresetPressureData data)
        {
            this.areaSeriesSetPressure.Points.Add(
                DateTimeAxis.CreateDataPoint(data.TimeStamp, data.PressureData));
            this.areaSeriesSetPressure.Points2.Add(
                DateTimeAxis.CreateDataPoint(data.TimeStamp, 0));
        }

        /// <summary>
        /// Sets each value axis just above the largest Y in its series, so the highest point is not
        /// on the top edge. Pressure adds one major step, flow and fluid one minor step. Example: a
        /// preset peak of 20 and a measured peak of 18 with a major step of 5 give a pressure
        /// maximum of 25.
        /// </summary>
        public void AxisAutoScale()
        {
            this.linearAxisPressure.Maximum = Math.Max(
                this.areaSeriesSetPressure.MaxY, 
                this.lineSeriesMeasuredPressure.MaxY) + this.linearAxisPressure.MajorStep;

            this.linearAxisMl.Maximum = this.lineSeriesFluid.MaxY + this.linearAxisMl.MinorStep;
            this.linearAxisMlMin.Maximum = this.lineSeriesFlow.MaxY + this.linearAxisMlMin.MinorStep;
        }

        /// <summary>
        /// Each cleared table empties only its own series; the kPa snapshots are reset by the
        /// document handlers instead.
        /// </summary>
        public void OnTableCleared(IFlowTable table)
        {
            this.lineSeriesFlow.Points.Clear();
        }

        public void OnTableCleared(IFluidTable table)
        {
            this.lineSeriesFluid.Points.Clear();
        }

        public void OnTableCleared(IMeasuredPressureTable table)
        {
            this.lineSeriesMeasuredPressure.Points.Clear();
        }

        public void OnTableCleared(IPresetPressureTable table)
        {
            this.areaSeriesSetPressure.Points.Clear();
            this.areaSeriesSetPressure.Points2.Clear();
        }

        /// <summary>
        /// Canister markers are the only non-selectable annotations this class adds, so filtering
        /// on Selectable keeps the tracking line. The matches are copied to a list first because
        /// removing from Annotations while enumerating it would fail.
        /// </summary>
        public void OnTableCleared(IEventTable table)
        {
            IEnumerable<Annotation> eventMarkerAnnotations = this.plotModel.Annotations.Where(line => !line.Selectable).ToList();

            foreach (Annotation eventMarkerAnnotation in eventMarkerAnnotations)
            {
                this.plotModel.Annotations.Remove(eventMarkerAnnotation);
            }
        }

        /// <summary>
        /// Command callback that receives the command's result. On success, checking the tool adds
        /// a ZoomXWidget on the time, pressure and flow axes, and unchecking removes the first
        /// widget of exactly that type. The incoming flag is returned unchanged.
        /// </summary>
        public bool OnPerform(ZoomXToolData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool perform = commandPerformSuccess;
            if (perform)
            {
                if (commandData.IsChecked)
                {
                    this.widgetList.Add(new ZoomXWidget(commandData, this.dateTimeAxis, this.linearAxisPressure, this.linearAxisMlMin));
                }
                else
                {
                    IWidget zoomXWidget = this.widgetList.FirstOrDefault(x => x.GetType() == typeof(ZoomXWidget));
                    if (zoomXWidget != null)
                    {
                        this.widgetList.Remove(zoomXWidget);
                    }
                }
            }

            return perform;
        }

        /// <summary>
        /// Same toggle pattern as the X zoom, but the ZoomYWidget gets the time axis and the slider
        /// settings in pressure, flow, fluid order.
        /// </summary>
        public bool OnPerform(ZoomYToolData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool perform = commandPerformSuccess;
            if (perform)
            {
                if (commandData.IsChecked)
                {
                    this.widgetList.Add(new ZoomYWidget(
                        commandData,
                        this.dateTimeAxis,
                        new[] { this.pressureSliderSettings, this.flowSliderSettings, this.fluidSliderSettings }));
                }
                else
                {
                    IWidget zoomYWidget = this.widgetList.FirstOrDefault(x => x.GetType() == typeof(ZoomYWidget));
                    if (zoomYWidget != null)
                    {
                        this.widgetList.Remove(zoomYWidget);
                    }
                }
            }

            return perform;
        }

        /// <summary>
        /// Zooms the time axis about its centre by ZoomFactorX, narrows it back if the view now
        /// spans more than the data, then divides each value axis top by ZoomFactorY, capped at its
        /// absolute maximum.
        /// </summary>
        public bool OnPerform(ZoomOutCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool perform = commandPerformSuccess;
            if (perform)
            {
                this.dateTimeAxis.ZoomAtCenter(Constants.ZoomFactorX);

                double dateTimeAxisDataRange;
                // With no data on the time axis, DataMinimum and DataMaximum are NaN, so a range
                // of 100 axis days is assumed.
                if (double.IsNaN(this.dateTimeAxis.DataMaximum) || double.IsNaN(this.dateTimeAxis.DataMinimum))
                {
                    dateTimeAxisDataRange = 100;
                }
                else
                {
                    dateTimeAxisDataRange = this.dateTimeAxis.DataMaximum - this.dateTimeAxis.DataMinimum;
                }

                double dateTimeAxisActualRange = this.dateTimeAxis.ActualMaximum - this.dateTimeAxis.ActualMinimum;
                // Zooming by the ratio of the view range to the data range brings the view back to
                // the data width. Example: a 150-day view over 100 days of data zooms by 1.5,
                // leaving 100 days.
                if (dateTimeAxisActualRange > dateTimeAxisDataRange)
                {
                    this.dateTimeAxis.ZoomAtCenter(dateTimeAxisActualRange / dateTimeAxisDataRange);
                }

                // The absolute maximum is in kPa, so it is converted before being compared with
                // the thumb, which is in the current unit.
                double maxMeasuredPressure = this.kiloPascalToPressureUnitConverter.Convert(
                    this.absoluteMeasuredPressureAxisMaximum, 
                    this.pressureUnit);

                // The slider maximum is raised before the thumb is set, so the new thumb fits
                // within it. Example: if the divided value is 80 and the cap is 60, the thumb
                // becomes 60; a slider maximum of 50 is first raised to 60.
                double pressureSliderThumbValue = this.PressureSliderThumbValue / Constants.ZoomFactorY;
                if (pressureSliderThumbValue > maxMeasuredPressure)
                {
                    pressureSliderThumbValue = maxMeasuredPressure;
                }

                if (pressureSliderThumbValue > this.PressureSliderMaxValue)
                {
                    this.PressureSliderMaxValue = pressureSliderThumbValue;
                }

                this.PressureSliderThumbValue = pressureSliderThumbValue;

                // Flow and fluid follow the same steps with their own absolute maxima, which are
                // already in axis units.
                double flowSliderThumbValue = this.FlowSliderThumbValue / Constants.ZoomFactorY;
                if (flowSliderThumbValue > this.absoluteFlowAxisMaximum)
                {
                    flowSliderThumbValue = this.absoluteFlowAxisMaximum;
                }

                if (flowSliderThumbValue > this.FlowSliderMaxValue)
                {
                    this.FlowSliderMaxValue = flowSliderThumbValue;
                }

                this.FlowSliderThumbValue = flowSliderThumbValue;

                double fluidSliderThumbValue = this.FluidSliderThumbValue / Constants.ZoomFactorY;
                if (fluidSliderThumbValue > this.absoluteFluidAxisMaximum)
                {
                    fluidSliderThumbValue = this.absoluteFluidAxisMaximum;
                }

                if (fluidSliderThumbValue > this.FluidSliderMaxValue)
                {
                    this.FluidSliderMaxValue = fluidSliderThumbValue;
                }

                this.FluidSliderThumbValue = fluidSliderThumbValue;
            }

            return perform;
        }

        /// <summary>
        /// If the line lies within the visible time range, this only calls BlinkEx on it. Otherwise
        /// the line jumps to the middle of the visible range and the selections are published as
        /// TrackingLinePosition does.
        /// </summary>
        public bool OnPerform(CenterTrackingLineCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool perform = commandPerformSuccess;
            if (perform)
            {
                bool trackingLineOnScreen = this.dateTimeAxis.ActualMinimum <= this.lineAnnotation.X &&
                                            this.lineAnnotation.X <= this.dateTimeAxis.ActualMaximum;

                if (trackingLineOnScreen)
                {
                    this.lineAnnotation.BlinkEx();
                }
                else
                {
                    double axisDateTimeRange = this.dateTimeAxis.ActualMaximum - this.dateTimeAxis.ActualMinimum;
                    // Example: a view from day 100 to day 110 puts the line at day 105.
                    double middleOfAxis = this.dateTimeAxis.ActualMinimum + axisDateTimeRange / 2.0;
                    this.lineAnnotation.X = middleOfAxis;

                    IEventData newSelectedEvent = this.GetClosestEventToTrackingLine();
                    this.selectionHandler.SetSelectedObject(this, newSelectedEvent);

                    // Set it a second time because the event change above, can move the annotation away.
                    this.lineAnnotation.X = middleOfAxis;

                    // Read after the second placement, so the published time is the middle of the
                    // axis.
                    DateTime lineDate = DateTimeAxis.ToDateTime(this.lineAnnotation.X);
                    this.selectionHandler.SetSelectedObject(this, new MeasurementTime { TimeStamp = lineDate });

                    this.plotModel.InvalidatePlot(false);
                }
            }

            return perform;
        }

        /// <summary>
        /// Restores slider maxima and thumbs to the stored absolute maxima without recalculating
        /// them from data, and resets the time-axis zoom. The zoom limits stay as last calculated.
        /// </summary>
        public bool OnPerform(ResetZoomCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool perform = commandPerformSuccess;
            if (perform)
            {
                this.SetAxisMaximaOnInitialValues(false);

                this.plotModel.InvalidatePlot(true);
            }

            return perform;
        }

        /// <summary>
        /// Same toggle pattern; the ScrollWidget gets the time, pressure and flow axes.
        /// ScrollWheelWidget is a different type, so it is never removed here.
        /// </summary>
        public bool OnPerform(ScrollToolData commandData, object commandParameter, bool commandPerformSuccess)
        {
            bool perform = commandPerformSuccess;
            if (perform)
            {
                if (commandData.IsChecked)
                {
                    this.widgetList.Add(new ScrollWidget(this.dateTimeAxis, this.linearAxisPressure, this.linearAxisMlMin));
                }
                else
                {
                    IWidget scrollWidget = this.widgetList.FirstOrDefault(x => x.GetType() == typeof(ScrollWidget));
                    if (scrollWidget != null)
                    {
                        this.widgetList.Remove(scrollWidget);
                    }
                }
            }

            return perform;
        }

        /// <summary>
        /// Runs whether or not the command succeeded. It adopts the new unit, rebuilds the pressure
        /// series and axis label from the kPa snapshots, then restates the slider minimum, maximum
        /// and thumb from their kPa copies.
        /// </summary>
        public bool OnPerform(ChangePressureUnitCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            this.pressureUnit = commandData.PressureUnit;

            this.ConvertToCurrentPressureUnit();
            this.ConvertSliderValuesToCurrentPressureUnit();

            return commandPerformSuccess;
        }

        /// <summary>
        /// Clears the snapshots so the next conversion captures the new points. It then selects the
        /// earliest event, adds canister markers and recalculates limits from the tables before
        /// converting pressure. Unlike the open and load handlers, it adds no start, set, error or
        /// stop points.
        /// </summary>
        public void OnPostPerform(CreateDemoDataCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            if (commandPerformSuccess)
            {
                this.originalPresetPressurePoints.Clear();
                this.originalMeasuredPressurePoints.Clear();

                this.SelectFirstEvent();
                this.MarkCanisterChangedEvents();

                var recalculateAxisMaxima = true;
                this.SetAxisMaximaOnInitialValues(recalculateAxisMaxima);

                this.ConvertToCurrentPressureUnit();

                this.plotModel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// On success, limits are computed from the tables first, then the event selection and
        /// markers. The extra event points are inserted before the conversion, so the fresh kPa
        /// snapshot includes them. On failure, the limits go back to the defaults and the series
        /// are converted again.
        /// </summary>
        public void OnPostPerform(OpenDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            if (commandPerformSuccess)
            {
                this.originalPresetPressurePoints.Clear();
                this.originalMeasuredPressurePoints.Clear();

                var recalculateAxisMaxima = true;

                this.SetAxisMaximaOnInitialValues(recalculateAxisMaxima);
                this.SelectFirstEvent();
                this.MarkCanisterChangedEvents();
                this.MarkPeriodsOfTherapyInterruptionAndPressureChanges();
                // Reassigning the current visibility runs the fluid axis add or remove again and
                // raises IsFluidChecked, so the view matches what IsFluidVisible set during
                // loading.
                this.IsFluidChecked = this.lineSeriesFluid.IsVisible;

                this.ConvertToCurrentPressureUnit();

                this.plotModel.InvalidatePlot(true);
            }
            else
            {
                this.originalPresetPressurePoints.Clear();
                this.originalMeasuredPressurePoints.Clear();

                this.SetAxisMaximaOnDefaultValues();

                this.ConvertToCurrentPressureUnit();

                this.plotModel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Same steps as a successful open, but only when the data context already holds data once
        /// the window has loaded.
        /// </summary>
        public void OnPostPerform(MainWindowLoadedCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            if (commandPerformSuccess && !this.dataContext.IsEmpty)
            {
                this.originalPresetPressurePoints.Clear();
                this.originalMeasuredPressurePoints.Clear();

                bool recalculateAxisMaxima = true;

                this.SetAxisMaximaOnInitialValues(recalculateAxisMaxima);
                this.SelectFirstEvent();
                this.MarkCanisterChangedEvents();
                this.MarkPeriodsOfTherapyInterruptionAndPressureChanges();
                this.IsFluidChecked = this.lineSeriesFluid.IsVisible;

                this.ConvertToCurrentPressureUnit();

                this.plotModel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// A new document gets the default limits; the emptied snapshots are refilled from whatever
        /// the series hold when converted.
        /// </summary>
        public void OnPostPerform(NewDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            if (commandPerformSuccess)
            {
                this.originalPresetPressurePoints.Clear();
                this.originalMeasuredPressurePoints.Clear();

                this.SetAxisMaximaOnDefaultValues();

                this.ConvertToCurrentPressureUnit();

                this.plotModel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Shows the fluid series and axis only when the therapy type equals that one PumpType
        /// value; any other type hides them.
        /// </summary>
        public void OnDataAdded(ITherapyData data)
        {
            this.IsFluidVisible = data.TherapyType == PumpType.ThopazPlus;
        }

        /// <summary>
        /// Event selection callback. It moves the line to the event's time and calls BlinkEx, but
        /// ignores null selections and any selection during a drag, so the line stays under the
        /// pointer.
        /// </summary>
        public void SetSelectedObject(object sender, IEventData selectedObject)
        {
            if (selectedObject != null && !this.draggingLineAnnotation)
            {
                this.lineAnnotation.X = DateTimeAxis.ToDouble(selectedObject.TimeStamp);

                this.lineAnnotation.BlinkEx();
            }
        }

        /// <summary>
        /// Undoes the constructor's three registrations, skipped in design mode where none were
        /// made, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsInDesignMode)
            {
                ServiceLocator.Current.GetInstance<IDataContext>().RemoveRegistrar(this);
                ServiceLocator.Current.GetInstance<ICommandHandler>().RemoveRegistrar(this);
                this.selectionHandler.RemoveRegistrar(this);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Shift or Ctrl pressed anywhere except in a TextBox or TextBlock marks the plot as
        /// focused; other keys change nothing.
        /// </summary>
        private void OnPreviewKeyDown(KeyEventArgs keyEventArgs)
        {
            object source = keyEventArgs.OriginalSource;

            if (source is TextBox || source is TextBlock)
            {
                return;
            }

            bool isShiftKey = keyEventArgs.Key == Key.LeftShift || keyEventArgs.Key == Key.RightShift;
            bool isCtrlKey = keyEventArgs.Key == Key.LeftCtrl || keyEventArgs.Key == Key.RightCtrl;

            if (isShiftKey || isCtrlKey)
            {
                this.IsOxyPlotFocused = true;
            }
        }

        /// <summary>
        /// Releasing Shift or Ctrl clears the flag without checking the source, so a release inside
        /// a text field also clears it.
        /// </summary>
        private void OnPreviewKeyUp(KeyEventArgs keyEventArgs)
        {
            bool isShiftKey = keyEventArgs.Key == Key.LeftShift || keyEventArgs.Key == Key.RightShift;
            bool isCtrlKey = keyEventArgs.Key == Key.LeftCtrl || keyEventArgs.Key == Key.RightCtrl;

            if (isShiftKey || isCtrlKey)
            {
                this.IsOxyPlotFocused = false;
            }
        }

        /// <summary>
        /// Adds points to the existing series around start, set, error and stop events. Each is a
        /// pair at the event time and one millisecond later, giving an almost vertical step. The
        /// series are then sorted by time, because these points are appended after the regular
        /// data. ZaldabexTerminators decides each event kind, using a culture name derived from the
        /// file's language.
        /// </summary>
        private void MarkPeriodsOfTherapyInterruptionAndPressureChanges()
        {
            // Some characters in values in the XML file is not English.
            // We have to convert the native language string value to a cultureinfo name.
            string nativeLanguageName = "";
            string cultureInfoName = "";
            bool makeAxisPoints = false;

            // The file gives its language as a native name. The loop takes the first culture whose
            // NativeName equals it exactly; cultureInfoName stays as initialised when none
            // matches.
            nativeLanguageName = this.dataContext.FileVersionInformationData.PlatformLanguage;

            foreach (CultureInfo cultureInfo in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (cultureInfo.NativeName == nativeLanguageName)
                {
                    cultureInfoName = cultureInfo.Name;
                    break;
                }
            }

            foreach (IEventData eventData in this.dataContext.EventTable.EventData)
            {
                // Start event
                if (ZaldabexTerminators.IsStartEvent(eventData, cultureInfoName))
                {
                    // At the start time, flow and measured pressure get Y = -1, below the 0
                    // minimum of their axes, and one millisecond later Y = 0. Fluid's recorded
                    // value at the start time is placed one millisecond later.
                    DateTime startTime = eventData.TimeStamp;
                    DateTime nextTimeInMsec = startTime.AddMilliseconds(1);

                    // Add 'zero' flow and measured pressure events only in a millisecond resolution
                    // because we don't wanna show it in the graph, only in the hoover text of the point.
                    this.lineSeriesFlow.Points.Add(DateTimeAxis.CreateDataPoint(startTime, -1));
                    this.lineSeriesMeasuredPressure.Points.Add(DateTimeAxis.CreateDataPoint(startTime, -1));

                    IFluidData fluidData = this.dataContext.FluidTable.GetFluidData(startTime);
                    if (fluidData != null)
                    {
                        this.lineSeriesFluid.Points.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, fluidData.FluidData));
                    }

                    this.lineSeriesFlow.Points.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, 0));
                    this.lineSeriesMeasuredPressure.Points.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, 0));

                    // When a preset record is returned, the band steps from 0 at the start time to
                    // that preset value one millisecond later.
                    IPresetPressureData presetPressure = this.dataContext.PresetPressureTable.GetNextPresetPressureData(startTime);
                    if (presetPressure != null)
                    {
                        this.areaSeriesSetPressure.Points.Add(DateTimeAxis.CreateDataPoint(startTime, 0));
                        this.areaSeriesSetPressure.Points2.Add(DateTimeAxis.CreateDataPoint(startTime, 0));

                        this.areaSeriesSetPressure.Points.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, presetPressure.PressureData));
                        this.areaSeriesSetPressure.Points2.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, 0));
                    }

                    makeAxisPoints = true;
                }

                // The band keeps its last top value up to the event time, then steps to the new
                // preset value one millisecond later.
                if (ZaldabexTerminators.IsSetEvent(eventData, cultureInfoName))
                {
                    DateTime startTime = eventData.TimeStamp;
                    DateTime nextTimeInMsec = startTime.AddMilliseconds(1);

                    IPresetPressureData presetPressure = this.dataContext.PresetPressureTable.GetNextPresetPressureData(startTime);
                    if (presetPressure != null)
                    {
                        // Points.Last() throws when the band has no points yet; the catch logs it,
                        // and the event then adds nothing to the band.
                        try
                        {
                            this.areaSeriesSetPressure.Points.Add(DateTimeAxis.CreateDataPoint(startTime, this.areaSeriesSetPressure.Points.Last().Y));
                            this.areaSeriesSetPressure.Points2.Add(DateTimeAxis.CreateDataPoint(startTime, 0));

                            this.areaSeriesSetPressure.Points.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, presetPressure.PressureData));
                            this.areaSeriesSetPressure.Points2.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, 0));
                        }
                        catch (Exception e)
                        {
                            Log.ErrorFormat("Error while processing SetPressure: {0}", e);
                        }
                    }

                    // Set even when no band point was added, which still triggers the sort below.
                    makeAxisPoints = true;
                }

                // Error event
                if (ZaldabexTerminators.IsErrEvent(eventData, cultureInfoName))
                {
                    // At the error time each line keeps its recorded value, or 0 when its table
                    // has none for that time, then drops to -1 one millisecond later.
                    DateTime errorTime = eventData.TimeStamp;
                    DateTime nextTimeInMsec = errorTime.AddMilliseconds(1);

                    // Looked up with the exact error time, where the start and set branches use
                    // GetNextPresetPressureData.
                    IPresetPressureData presetPressure = this.dataContext.PresetPressureTable.GetPresetPressureData(errorTime);
                    IFlowData flowData = this.dataContext.FlowTable.GetFlowData(errorTime);
                    IMeasuredPressureData measuredPressure = this.dataContext.MeasuredPressureTable.GetMeasuredPressureData(errorTime);

                    if (flowData != null)
                    {
                        // Add first event in a millisecond resolution
                        this.lineSeriesFlow.Points.Add(DateTimeAxis.CreateDataPoint(errorTime, flowData.FlowData));
                    }
                    else
                    {
                        this.lineSeriesFlow.Points.Add(DateTimeAxis.CreateDataPoint(errorTime, 0));
                    }

                    this.lineSeriesFlow.Points.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, -1));

                    if (measuredPressure != null)
                    {
                        // Add first event in a millisecond resolution
                        this.lineSeriesMeasuredPressure.Points.Add(DateTimeAxis.CreateDataPoint(errorTime, measuredPressure.PressureData));
                    }
                    else
                    {
                        this.lineSeriesMeasuredPressure.Points.Add(DateTimeAxis.CreateDataPoint(errorTime, 0));
                    }

                    this.lineSeriesMeasuredPressure.Points.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, -1));

                    if (presetPressure != null)
                    {
                        this.areaSeriesSetPressure.Points.Add(DateTimeAxis.CreateDataPoint(errorTime, presetPressure.PressureData));
                    }
                    else
                    {
                        // With no preset data and an empty area series, the band starts at 0, as
                        // the flow and pressure lines do without data.
                        this.areaSeriesSetPressure.Points.Add(DateTimeAxis.CreateDataPoint(errorTime, this.areaSeriesSetPressure.Points.LastOrDefault().Y));
                    }

                    // The baseline gets 0 at the error time, then -1 alongside the top one
                    // millisecond later, so Points and Points2 stay paired.
                    this.areaSeriesSetPressure.Points2.Add(DateTimeAxis.CreateDataPoint(errorTime, 0));
                    this.areaSeriesSetPressure.Points.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, -1));
                    this.areaSeriesSetPressure.Points2.Add(DateTimeAxis.CreateDataPoint(nextTimeInMsec, -1));

                    makeAxisPoints = true;
                }

                // Break in Therapy
                if (ZaldabexTerminators.IsStopEvent(eventData, cultureInfoName))
                {
                    // Puts flow, measured pressure and both band lists at -1 at the stop time;
                    // fluid is left as it is.
                    this.lineSeriesFlow.Points.Add(DateTimeAxis.CreateDataPoint(eventData.TimeStamp, -1));
                    this.lineSeriesMeasuredPressure.Points.Add(DateTimeAxis.CreateDataPoint(eventData.TimeStamp, -1));
                    this.areaSeriesSetPressure.Points.Add(DateTimeAxis.CreateDataPoint(eventData.TimeStamp, -1));
                    this.areaSeriesSetPressure.Points2.Add(DateTimeAxis.CreateDataPoint(eventData.TimeStamp, -1));
                    makeAxisPoints = true;
                }
            }

            // OrderBy is stable, so points sharing a timestamp keep their insertion order. Points
            // and Points2 are sorted separately; they receive the same timestamps in the same
            // order, so they still line up afterwards. Example: a regular point at 10:00 and a
            // start pair added later at 09:00 and 09:00.001 end up ordered 09:00, 09:00.001,
            // 10:00.
            if (makeAxisPoints)
            {
                IList<DataPoint> sortedFlow = this.lineSeriesFlow.Points.OrderBy(point => point.X).ToList();
                this.lineSeriesFlow.Points.Clear();
                this.lineSeriesFlow.Points.AddRange(sortedFlow);

                IList<DataPoint> sortedMeasuredPressure = this.lineSeriesMeasuredPressure.Points.OrderBy(point => point.X).ToList();
                this.lineSeriesMeasuredPressure.Points.Clear();
                this.lineSeriesMeasuredPressure.Points.AddRange(sortedMeasuredPressure);

                IList<DataPoint> sortedFluid = this.lineSeriesFluid.Points.OrderBy(point => point.X).ToList();
                this.lineSeriesFluid.Points.Clear();
                this.lineSeriesFluid.Points.AddRange(sortedFluid);

                IList<DataPoint> sortedSetPressure = this.areaSeriesSetPressure.Points.OrderBy(point => point.X).ToList();
                IList<DataPoint> sortedSetPressure2 = this.areaSeriesSetPressure.Points2.OrderBy(point2 => point2.X).ToList();

                this.areaSeriesSetPressure.Points.Clear();
                this.areaSeriesSetPressure.Points.AddRange(sortedSetPressure);
                this.areaSeriesSetPressure.Points2.Clear();
                this.areaSeriesSetPressure.Points2.AddRange(sortedSetPressure2);
            }
        }

        /// <summary>
        /// Passes the press to each widget, newest first, then marks it handled whatever the
        /// widgets did.
        /// </summary>
        private void OnMouseDown(object sender, OxyMouseDownEventArgs eventArgs)
        {
            for (int i = this.widgetList.Count - 1; i >= 0; i--)
            {
                IWidget widget = this.widgetList[i];
                widget.OnMouseDown(sender, eventArgs);
            }

            eventArgs.Handled = true;
        }

        /// <summary>
        /// Moves go to the widgets in the same newest-first order and are not marked handled.
        /// </summary>
        private void OnMouseMove(object sender, OxyMouseEventArgs eventArgs)
        {
            for (int i = this.widgetList.Count - 1; i >= 0; i--)
            {
                IWidget widget = this.widgetList[i];
                widget.OnMouseMove(sender, eventArgs);
            }
        }

        /// <summary>
        /// Releases are dispatched newest first and not marked handled.
        /// </summary>
        private void OnMouseUp(object sender, OxyMouseEventArgs eventArgs)
        {
            for (int i = this.widgetList.Count - 1; i >= 0; i--)
            {
                IWidget widget = this.widgetList[i];
                widget.OnMouseUp(sender, eventArgs);
            }
        }

        /// <summary>
        /// Wheel input arrives as a WPF event through MouseWheelCommand rather than from OxyPlot,
        /// and its Source is passed on as the sender.
        /// </summary>
        private void OnMouseWheel(MouseWheelEventArgs eventArgs)
        {
            for (int i = this.widgetList.Count - 1; i >= 0; i--)
            {
                IWidget widget = this.widgetList[i];
                widget.OnMouseWheel(eventArgs.Source, eventArgs);
            }
        }

        /// <summary>
        /// Key presses from the view's command go to every widget, newest first.
        /// </summary>
        private void OnKeyDown(KeyEventArgs keyEventArgs)
        {
            for (int i = this.widgetList.Count - 1; i >= 0; i--)
            {
                IWidget widget = this.widgetList[i];
                widget.OnKeyDown(keyEventArgs);
            }
        }

        /// <summary>
        /// Key releases are dispatched the same way as key presses.
        /// </summary>
        private void OnKeyUp(KeyEventArgs keyEventArgs)
        {
            for (int i = this.widgetList.Count - 1; i >= 0; i--)
            {
                IWidget widget = this.widgetList[i];
                widget.OnKeyUp(keyEventArgs);
            }
        }

        /// <summary>
        /// Only a left press starts a drag. It calls BlinkEx, sets the flag that SetSelectedObject
        /// checks, and swaps in the grabbing cursor. Marking the press handled lets OxyPlot send
        /// the following moves and release to this annotation's handlers.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void OnLineAnnotationOnMouseDown(object sender, OxyMouseDownEventArgs oxyMouseEventArgs)
        {
            if (oxyMouseEventArgs.ChangedButton != OxyMouseButton.Left)
            {
                return;
            }

            this.lineAnnotation.BlinkEx();

            oxyMouseEventArgs.Handled = true;
            this.draggingLineAnnotation = true;
            Mouse.OverrideCursor = this.grabbingHandCursor;

            oxyMouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Follows the pointer by turning its screen position into an axis X, redraws, then
        /// publishes the closest event and the line's time. The drag flag stops the event selection
        /// from snapping the line back.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void OnLineAnnotationOnMouseMove(object sender, OxyMouseEventArgs oxyMouseEventArgs)
        {
            this.lineAnnotation.X = this.lineAnnotation.InverseTransform(oxyMouseEventArgs.Position).X;
            this.plotModel.InvalidatePlot(false);

            IEventData newSelectedEvent = this.GetClosestEventToTrackingLine();
            this.selectionHandler.SetSelectedObject(this, newSelectedEvent);

            DateTime lineDate = DateTimeAxis.ToDateTime(this.lineAnnotation.X);

            MeasurementTime measurementTime = new MeasurementTime { TimeStamp = lineDate };
            this.selectionHandler.SetSelectedObject(this, measurementTime);
        }

        /// <summary>
        /// Ends the drag by calling BlinkEx, clearing the flag and restoring the normal cursor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void OnLineAnnotationOnMouseUp(object sender, OxyMouseEventArgs oxyMouseEventArgs)
        {
            this.lineAnnotation.BlinkEx();
            this.draggingLineAnnotation = false;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Selects the earliest event by timestamp. When the event table is empty it passes null,
        /// which this class's SetSelectedObject ignores.
        /// </summary>
        private void SelectFirstEvent()
        {
            IEventData eventData = this.dataContext.EventTable
                .EventData
                .OrderBy(eData => eData.TimeStamp)
                .FirstOrDefault();

            this.selectionHandler.SetSelectedObject(this, eventData);
        }

        /// <summary>
        /// Linear scan for the event with the smallest absolute time distance to the line. On a tie
        /// the first enumerated event wins, and an empty table yields null. Example: with the line
        /// at 12:00 and events at 11:50 and 12:20, the 11:50 event wins at 10 minutes.
        /// </summary>
        private IEventData GetClosestEventToTrackingLine()
        {
            IEventData closestEvent = null;
            DateTime trackingLineDate = DateTimeAxis.ToDateTime(this.lineAnnotation.X);

            TimeSpan minDuration = TimeSpan.MaxValue;

            foreach (IEventData eventData in this.dataContext.EventTable.EventData)
            {
                TimeSpan duration = (eventData.TimeStamp - trackingLineDate).Duration();

                if (duration < minDuration)
                {
                    closestEvent = eventData;
                    minDuration = duration;
                }
            }

            return closestEvent;
        }

        /// <summary>
        /// Adds a thin black vertical line for each canister-changed event. Selectable false is the
        /// mark OnTableCleared(IEventTable) uses to remove them. Each call adds lines without
        /// removing earlier ones.
        /// </summary>
        private void MarkCanisterChangedEvents()
        {
            foreach (IEventData eventData in this.dataContext.EventTable.EventData.Where(eData => eData.EventCode == (int)EventCode.CanisterChanged))
            {
                var lineAnnotation = new LineAnnotation
                    {
                        StrokeThickness = ThinLineThickness,
                        Type = LineAnnotationType.Vertical,
                        LineStyle = LineStyle.Solid,
                        Color = OxyColors.Black,
                        X = DateTimeAxis.ToDouble(eventData.TimeStamp),
                        Selectable = false
                    };

                this.plotModel.Annotations.Add(lineAnnotation);
            }
        }

        /// <summary>
        /// Rounds up to the next whole number below 10, the next multiple of 10 below 100, and the
        /// next multiple of 100 from 100 up. With roundUpIfAlreadyPretty false, a value that is
        /// already pretty is returned truncated instead. Examples: 7.3 gives 8, 47 gives 50, 250
        /// gives 300 and 1234 gives 1300. Forced, 40 gives 50; not forced, 40 stays 40 and 7.3
        /// gives 7, since every value below 10 counts as pretty.
        /// </summary>
        private int RoundUpToPrettyNumber(double value, bool roundUpIfAlreadyPretty)
        {
            int result;
            if (!roundUpIfAlreadyPretty && this.IsPrettyNumber(value))
            {
                result = (int)value;
            }
            else if (value < 10.0)
            {
                result = (int)(value) + 1;
            }
            else if ((10.0 <= value) && (value < 100.0))
            {
                int roundedValue = (int)(value / 10.0);

                result = (roundedValue + 1) * 10;
            }
            else
            {
                int roundedValue = (int)(value / 100.0);

                result = (roundedValue + 1) * 100;
            }

            return result;
        }

        /// <summary>
        /// Every value below 10 is pretty. From 10 up to 100 only multiples of 10 are, and from 100
        /// up only multiples of 100, tested with AreAboutEqual on the remainder. Example: 40 % 10
        /// is 0, so AreAboutEqual(0, 0) holds and 40 counts.
        /// </summary>
        private bool IsPrettyNumber(double value)
        {
            bool result = false;

            if (value < 10.0)
            {
                result = true;
            }
            else if ((10.0 <= value) && (value < 100.0) && this.AreAboutEqual(value % 10, 0.0))
            {
                result = true;
            }
            else if ((100.0 <= value) && this.AreAboutEqual(value % 100, 0.0))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// With recalculation on, each absolute maximum becomes its table's largest value rounded
        /// up to a pretty number; empty tables keep their previous maximum. Each slider's range
        /// limit, maximum and thumb are then set to that maximum. Example: a measured peak of 47
        /// kPa gives an absolute maximum of 50 kPa, which is converted to the current unit for the
        /// pressure slider.
        /// </summary>
        private void SetAxisMaximaOnInitialValues(bool recalculateAxisMaxima)
        {
            if (recalculateAxisMaxima && !dataContext.MeasuredPressureTable.IsEmpty())
            {
                double dataMaximumPressure = this.dataContext.MeasuredPressureTable.MaximumValue;
                this.absoluteMeasuredPressureAxisMaximum = this.RoundUpToPrettyNumber(dataMaximumPressure, true);
            }

            double pressureSliderValue =
                this.kiloPascalToPressureUnitConverter.Convert(this.absoluteMeasuredPressureAxisMaximum, this.pressureUnit);

            this.pressureSliderSettings.MaxRangeLimit = pressureSliderValue;
            this.PressureSliderMaxValue = pressureSliderValue;
            this.PressureSliderThumbValue = pressureSliderValue;

            double minPressureSliderValue = this.kiloPascalToPressureUnitConverter.Convert(Constants.PressureSliderMinValueInKPa, this.pressureUnit);
            this.PressureSliderMinValue = minPressureSliderValue;

            if (recalculateAxisMaxima && !this.dataContext.FlowTable.IsEmpty())
            {
                double dataMaximumFlow = this.dataContext.FlowTable.MaximumValue;
                this.absoluteFlowAxisMaximum = this.RoundUpToPrettyNumber(dataMaximumFlow, true);
            }

            this.flowSliderSettings.MaxRangeLimit = this.absoluteFlowAxisMaximum;
            // The minimum range limit is the smaller of the absolute maximum and
            // FlowSliderMinValue, so it never exceeds the maximum. Its notification is raised here
            // because FlowSliderMinValue has no setter.
            this.flowSliderSettings.MinRangeLimit = this.absoluteFlowAxisMaximum < Constants.FlowSliderMinValue ? this.absoluteFlowAxisMaximum : Constants.FlowSliderMinValue;
            this.RaisePropertyChanged(() => this.FlowSliderMinValue);

            this.FlowSliderMaxValue = this.absoluteFlowAxisMaximum;
            this.FlowSliderThumbValue = this.absoluteFlowAxisMaximum;

            if (recalculateAxisMaxima && !this.dataContext.FluidTable.IsEmpty())
            {
                double dataMaximumFluid = this.dataContext.FluidTable.MaximumValue;
                this.absoluteFluidAxisMaximum = this.RoundUpToPrettyNumber(dataMaximumFluid, true);
            }

            this.fluidSliderSettings.MaxRangeLimit = this.absoluteFluidAxisMaximum;
            this.fluidSliderSettings.MinRangeLimit = this.absoluteFluidAxisMaximum < Constants.FluidSliderMinValue ? this.absoluteFluidAxisMaximum : Constants.FluidSliderMinValue;
            this.RaisePropertyChanged(() => this.FluidSliderMinValue);

            this.FluidSliderMaxValue = this.absoluteFluidAxisMaximum;
            this.FluidSliderThumbValue = this.absoluteFluidAxisMaximum;

            // The largest zoom range is the data span, or LargestZoomRangeInDays when the span is
            // zero. The smallest is SmallestZoomRangeInDays unless a nonzero span is shorter. Both
            // are stretched by MaximumPadding. Example: a 10-day span with 0.01 padding gives a
            // largest range of 10.1 days.
            if (recalculateAxisMaxima)
            {
                TimeSpan therapyDataTimeSpan = TimeSpan.Zero;

                if (!this.dataContext.IsEmpty)
                {
                    DateTime latestDate = this.dataContext.GetLatestDate(true);
                    DateTime earliestDate = this.dataContext.GetEarliestDate(true);

                    // Equal earliest and latest dates leave the span at zero, as does an empty
                    // data context, which selects the default largest range below.
                    if (latestDate > earliestDate)
                    {
                        therapyDataTimeSpan = latestDate - earliestDate;
                    }
                }

                TimeSpan largestZoomRangeInDays = therapyDataTimeSpan;

                if (largestZoomRangeInDays == TimeSpan.Zero)
                {
                    // Set default when the filed is emmpty, or have only one tracked date.
                    largestZoomRangeInDays = Constants.LargestZoomRangeInDays;
                }

                // The span of time can be longer than the sample period, so lets increase the datetime axis maximum with the padding parameter
                // otherwise the last sample will have the same x position as the right border of the screen.
                long ticks = (long)(largestZoomRangeInDays.Ticks * (1 + this.dateTimeAxis.MaximumPadding));
                this.dateTimeAxisZoomRange.LargestZoomRangeInDays = new TimeSpan(ticks);

                TimeSpan smallestZoomRangeInDays = Constants.SmallestZoomRangeInDays;

                if (therapyDataTimeSpan < Constants.SmallestZoomRangeInDays && therapyDataTimeSpan != TimeSpan.Zero)
                {
                    smallestZoomRangeInDays = therapyDataTimeSpan;
                }

                ticks = (long)(smallestZoomRangeInDays.Ticks * (1 + this.dateTimeAxis.MaximumPadding));
                this.dateTimeAxisZoomRange.SmallestZoomRangeInDays = new TimeSpan(ticks);
            }
            
            // Reset drops any zoom on the time axis so it returns to its full range.
            this.dateTimeAxis.Reset();
        }

        /// <summary>
        /// Puts every slider and absolute maximum back to the constant defaults. Unlike the
        /// initial-values path, it leaves the flow and fluid minimum range limits and the time zoom
        /// limits as they were.
        /// </summary>
        private void SetAxisMaximaOnDefaultValues()
        {
            double pressureSliderValue = this.kiloPascalToPressureUnitConverter.Convert(Constants.PressureSliderDefaultMaxValueInKPa, this.pressureUnit);
            this.pressureSliderSettings.MaxRangeLimit = pressureSliderValue;
            this.PressureSliderMaxValue = pressureSliderValue;
            this.PressureSliderThumbValue = pressureSliderValue;
            this.absoluteMeasuredPressureAxisMaximum = Constants.PressureSliderDefaultMaxValueInKPa;

            double minPressureSliderValue = this.kiloPascalToPressureUnitConverter.Convert(Constants.PressureSliderMinValueInKPa, this.pressureUnit);
            this.PressureSliderMinValue = minPressureSliderValue;

            this.flowSliderSettings.MaxRangeLimit = Constants.FlowSliderDefaultMaxValue;
            this.FlowSliderMaxValue = Constants.FlowSliderDefaultMaxValue;
            this.FlowSliderThumbValue = Constants.FlowSliderDefaultMaxValue;
            this.absoluteFlowAxisMaximum = Constants.FlowSliderDefaultMaxValue;

            this.fluidSliderSettings.MaxRangeLimit = Constants.FluidSliderDefaultMaxValue;
            this.FluidSliderMaxValue = Constants.FluidSliderDefaultMaxValue;
            this.FluidSliderThumbValue = Constants.FluidSliderDefaultMaxValue;
            this.absoluteFluidAxisMaximum = Constants.FluidSliderDefaultMaxValue;

            this.dateTimeAxis.Reset();
        }

        /// <summary>
        /// Relative comparison: the allowed difference is Constants.Epsilon times the larger
        /// magnitude. NaN equals only NaN, and an infinity matches an infinity of either sign.
        /// Example: comparing 0.0 with 0.0 gives a tolerance of 0 and a difference of 0, so they
        /// count as equal.
        /// </summary>
        private bool AreAboutEqual(double a, double b)
        {
            bool result;

            if (double.IsNaN(a))
            {
                result = double.IsNaN(b);
            }
            else if (double.IsInfinity(a))
            {
                result = double.IsInfinity(b);
            }
            else
            {
                double epsilon = Math.Max(
                    Math.Abs(a),
                    Math.Abs(b)) * Constants.Epsilon;

                double difference = Math.Abs(a - b);

                result = difference <= epsilon;
            }

            return result;
        }

        /// <summary>
        /// For maxima above 10, the step is the maximum divided by NumberOfTicksPerAxis, truncated
        /// to an integer, then made pretty without bumping values already pretty; at 10 or below it
        /// is 1. Example: a truncated quotient of 20 stays 20 and one of 7 stays 7. The axis is
        /// written only when the step changes.
        /// </summary>
        private void UpdateMajorStep(Axis axis, double currentAxisMaxValue)
        {
            double axisMajorStep = axis.MajorStep;
            double majorStepGridline;

            if (currentAxisMaxValue > 10.0)
            {
                majorStepGridline = (int)(currentAxisMaxValue / Constants.NumberOfTicksPerAxis);
                bool roundUpIfAlreadyPretty = false;
                majorStepGridline = this.RoundUpToPrettyNumber(majorStepGridline, roundUpIfAlreadyPretty);
            }
            else
            {
                majorStepGridline = 1.0;
            }

            if (!this.AreAboutEqual(majorStepGridline, axisMajorStep))
            {
                axis.MajorStep = majorStepGridline;
            }
        }

        /// <summary>
        /// Rebuilds both pressure series from the kPa snapshots. An empty snapshot is first filled
        /// from the series as it stands, which must then still hold kPa values. Each point's Y is
        /// converted to the current unit and the series is refilled. Only the band's Points are
        /// converted; its Points2 baseline is left as it is.
        /// </summary>
        private void ConvertToCurrentPressureUnit()
        {
            this.linearAxisPressure.Unit =
               this.pressureUnitToUnitSymbolConverter.Convert(
                   this.pressureUnit);

            // The snapshot is taken only when empty, so repeated unit changes start from the same
            // kPa values, not from the last converted ones.
            if (!this.originalMeasuredPressurePoints.Any())
            {
                this.originalMeasuredPressurePoints = new List<DataPoint>();
                foreach (var point in this.lineSeriesMeasuredPressure.Points)
                {
                    this.originalMeasuredPressurePoints.Add(new DataPoint(point.X, point.Y));
                }
            }

            IList<DataPoint> newMeasuredPressurePoints = new List<DataPoint>();
            foreach (DataPoint point in this.originalMeasuredPressurePoints)
            {
                double newX = point.X;
                double newY = this.kiloPascalToPressureUnitConverter.Convert(point.Y, this.pressureUnit);

                newMeasuredPressurePoints.Add(new DataPoint(newX, newY));
            }

            this.lineSeriesMeasuredPressure.Points.Clear();
            // The converted copies are added to the series, so the cached kPa list is never changed
            // by a conversion.
            this.lineSeriesMeasuredPressure.Points.AddRange(newMeasuredPressurePoints);

            if (!this.originalPresetPressurePoints.Any())
            {
                this.originalPresetPressurePoints = new List<DataPoint>();
                foreach (var point in this.areaSeriesSetPressure.Points)
                {
                    this.originalPresetPressurePoints.Add(new DataPoint(point.X, point.Y));
                }
            }

            IList<DataPoint> newPresetPressurePoints = new List<DataPoint>();
            foreach (DataPoint point in this.originalPresetPressurePoints)
            {
                double newX = point.X;
                double newY = this.kiloPascalToPressureUnitConverter.Convert(point.Y, this.pressureUnit);

                newPresetPressurePoints.Add(new DataPoint(newX, newY));
            }

            this.areaSeriesSetPressure.Points.Clear();
            this.areaSeriesSetPressure.Points.AddRange(newPresetPressurePoints);

            // True asks for a data update, so axis ranges follow the converted values.
            this.plotModel.InvalidatePlot(true);
        }

        /// <summary>
        /// The maximum setter also writes the axis Maximum, so the thumb is set last and the axis
        /// ends at the thumb's value.
        /// </summary>
        private void ConvertSliderValuesToCurrentPressureUnit()
        {
            this.PressureSliderMinValue = this.kiloPascalToPressureUnitConverter.Convert(this.currentMinValueInKPa, this.pressureUnit);
            this.PressureSliderMaxValue = this.kiloPascalToPressureUnitConverter.Convert(this.currentMaxValueInKPa, this.pressureUnit);
            this.PressureSliderThumbValue = this.kiloPascalToPressureUnitConverter.Convert(this.currentThumbValueInKPa, this.pressureUnit);
        }
    }
}
