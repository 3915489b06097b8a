/*
 * Exposes summary pressure figures for the loaded therapy data: the minimum and maximum measured
 * pressure, the number of therapy interruptions and the display pressure unit. The view model
 * registers itself with the command handler at construction and is driven by command callbacks
 * rather than direct calls. Opening or creating a document clears the figures. A successful open,
 * main-window load or demo-data creation recomputes them from the shared IDataContext, and a unit
 * change command updates PressureUnit. IsPressureValueVisible is false while the figures are
 * cleared and true after each recompute.
 */
using System;
using System.Linq;
using System.Globalization;
using GalaSoft.MvvmLight;
using Meltenex.Infrastructure.Commanding;
using CommonServiceLocator;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.MainWindow;
using ThopEasyPlus.Development;
using ThopEasyPlus.Settings;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using ThopEasyPlus.Utilities;

namespace ThopEasyPlus.TherapyView
{
    public class PressureViewModel : ViewModelBase, ICommandPrePerformRegistrar<OpenDocumentCommandData>,
                                     ICommandPerformRegistrar<NewDocumentCommandData>,
                                     ICommandPerformRegistrar<ChangePressureUnitCommandData>,
                                     ICommandPostPerformRegistrar<OpenDocumentCommandData>,
                                     ICommandPostPerformRegistrar<MainWindowLoadedCommandData>,
                                     ICommandPostPerformRegistrar<CreateDemoDataCommandData>
    {
        /// <summary>
        /// Shared data store read by the recompute methods. It stays null in design mode, where no
        /// command hooks are registered.
        /// </summary>
        private readonly IDataContext dataContext;

        private double maxPressure;

        private double minPressure;

        private PressureUnit pressureUnit;

        private string numberOfInterrupts;

        private bool isPressureValueVisible;

        public PressureViewModel()
        {
            // All updates to the figures arrive through the command callbacks registered here; in
            // design mode none of this runs.
            if (!IsInDesignMode)
            {
                ServiceLocator.Current.GetInstance<ICommandHandler>().AddRegistrar(this);
                dataContext = ServiceLocator.Current.GetInstance<IDataContext>();
                // Starts with the unit saved in the settings, or the default that the settings
                // reader supplies.
                PressureUnit = SettingsReader.GetSavedPressureUnitOrDefault();
                IsPressureValueVisible = false;
            }
        }

        /// <summary>
        /// Only the chosen display unit is stored here. MaxPressure and MinPressure are not
        /// converted when it changes.
        /// </summary>
        public PressureUnit PressureUnit
        {
            get
            {
                return pressureUnit;
            }
            set
            {
                pressureUnit = value;
                RaisePropertyChanged(() => PressureUnit);
            }
        }

        public double MaxPressure
        {
            get
            {
                return maxPressure;
            }
            set
            {
                maxPressure = value;
                RaisePropertyChanged(() => MaxPressure);
            }
        }

        public double MinPressure
        {
            get
            {
                return minPressure;
            }
            set
            {
                minPressure = value;
                RaisePropertyChanged(() => MinPressure);
            }
        }

        /// <summary>
        /// Kept as a string so it can be blank. It is empty after a reset and when the computed
        /// count is negative.
        /// </summary>
        public string NumberOfInterrupts
        {
            get
            {
                return numberOfInterrupts;
            }
            set
            {
                numberOfInterrupts = value;
                RaisePropertyChanged(() => NumberOfInterrupts);
            }
        }

        public bool IsPressureValueVisible
        {
            get
            {
                return isPressureValueVisible;
            }
            set
            {
                isPressureValueVisible = value;
                RaisePropertyChanged(() => IsPressureValueVisible);
            }
        }

        #region Implementation of ICommandPostPerform<in OpenDocumentCommandData>

        /// <summary>
        /// On success the figures are recomputed and shown. On failure nothing changes here, so
        /// values cleared in OnPrePerform stay cleared and hidden.
        /// </summary>
        public void OnPostPerform(OpenDocumentCommandData commandData, object commandParameter,
                                  bool commandPerformSuccess)
        {
            if (commandPerformSuccess)
            {
                IsPressureValueVisible = true;
                ExtractPressureData();
                CountTherapyInterruptions();
            }
        }

        #endregion

        #region Implementation of ICommandPostPerform<in MainWindowLoadedCommandData>

        public void OnPostPerform(MainWindowLoadedCommandData commandData, object commandParameter,
                                  bool commandPerformSuccess)
        {
            // Unlike the open and demo-data hooks, this one also requires the data context to hold
            // data; otherwise the figures keep their current values.
            if (commandPerformSuccess && !dataContext.IsEmpty)
            {
                IsPressureValueVisible = true;
                ExtractPressureData();
                CountTherapyInterruptions();
            }
        }

        #endregion

        #region Implementation of ICommandPostPerform<in CreateDemoDataCommandData>

        public void OnPostPerform(CreateDemoDataCommandData commandData, object commandParameter,
                                  bool commandPerformSuccess)
        {
            if (commandPerformSuccess)
            {
                IsPressureValueVisible = true;
                ExtractPressureData();
                CountTherapyInterruptions();
            }
        }

        #endregion

        #region Implementation of ICommandPrePerformRegistrar<in OpenDocumentCommandData>

        /// <summary>
        /// Clears the figures before the open command runs, so values from the previous document
        /// are gone before new data arrives. The incoming flag is returned unchanged, so this hook
        /// never vetoes the command.
        /// </summary>
        public bool OnPrePerform(OpenDocumentCommandData commandData, object commandParameter,
                                 bool commandPrePerformSuccess)
        {
            if (commandPrePerformSuccess)
            {
                ResetData();
                IsPressureValueVisible = false;
            }

            return commandPrePerformSuccess;
        }

        #endregion

        #region Implementation of ICommandPerformRegistrar<in NewDocumentCommandData>

        /// <summary>
        /// Clears the figures whatever the success flag says, then returns that flag unchanged.
        /// </summary>
        public bool OnPerform(NewDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
        {
            ResetData();
            IsPressureValueVisible = false;

            return commandPerformSuccess;
        }

        #endregion

        #region Implementation of ICommandPerformRegistrar<in ChangePressureUnitCommandData>

        public bool OnPerform(ChangePressureUnitCommandData commandData, object commandParameter,
                              bool commandPerformSuccess)
        {
            // Only the display unit changes; the stored pressure values stay as they are.
            PressureUnit = commandData.PressureUnit;

            return commandPerformSuccess;
        }

        #endregion

        private void ResetData()
        {
            // NaN rather than zero marks the figures as absent. Dividing NaN by a unit factor in
            // the pressure converter still gives NaN.
            MaxPressure = double.NaN;
            MinPressure = double.NaN;
            NumberOfInterrupts = string.Empty;
        }

        private void ExtractPressureData()
        {
            // Sorting ascending and taking the first item gives the minimum PressureData. With an
            // empty table, FirstOrDefault yields null and MinPressure keeps its prior value, which
            // is NaN after a reset. Each call sorts the whole table.
            IMeasuredPressureData measuredPressureMinimum = dataContext.MeasuredPressureTable.MeasuredPressureData.OrderBy(
                x => x.PressureData).FirstOrDefault();
            if (measuredPressureMinimum != null)
            {
                MinPressure = measuredPressureMinimum.PressureData;
            }
            // Same approach in descending order for the maximum. For readings 3, 7 and 5 this
            // gives 7, and the step above gives 3.
            IMeasuredPressureData measuredPressureMaximum =
                dataContext.MeasuredPressureTable.MeasuredPressureData.OrderByDescending(x => x.PressureData).
                    FirstOrDefault();
            if (measuredPressureMaximum != null)
            {
                MaxPressure = measuredPressureMaximum.PressureData;
            }
        }

        private void CountTherapyInterruptions()
        {
            // Starts from the number of events matching IsStopEvent, then adjusts it depending on
            // whether pressure data follows the last stop.
            int interruptions =
                dataContext.EventTable.EventData.Count(ZaldabexTerminators.IsStopEvent);

            // first stop event signals start of therapy and should not be counted as therapy interruption

            bool nothingAfterLastStop = true;
            // nothingAfterLastStop stays true when there is no stop event at all, or when no
            // preset pressure entry has a time stamp later than the last stop.
            IEventData lastStop = dataContext.EventTable.EventData.LastOrDefault(ZaldabexTerminators.IsStopEvent);
            if (lastStop != null)
            {
                DateTime lastStopDate = lastStop.TimeStamp;
                var dataAfterLastStop =
                    dataContext.PresetPressureTable.PresetPressureData.Any(data => data.TimeStamp > lastStopDate); // user pressed play, data indicates last node is a play state, not a stop
                if (dataAfterLastStop)
                {
                    nothingAfterLastStop = false;
                }
            }
            // Worked example: three stop events with no preset data after the last one give 3 - 1
            // = 2. If preset data follows the last stop, the count stays at 3.
            if (nothingAfterLastStop)
            {
                interruptions -= 1;
            }


            // With no stop events the count becomes 0 - 1 = -1, which is shown as an empty string
            // rather than a number. InvariantCulture keeps the digits free of culture-specific
            // formatting.
            if (interruptions > -1)
            {
                NumberOfInterrupts = interruptions.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                NumberOfInterrupts = string.Empty;
            }
        }
    }
}
