/*
 * Backs a development dialog that fills the data context with random demo records. The start and
 * end dates drive a default sample count for each table, recalculated whenever either date is set,
 * and the user may then edit the counts and maximum values. When the dialog is confirmed,
 * OnDialogOk calls CreateDemoData. That method clears the preset pressure, measured pressure,
 * flow, fluid and event tables and refills them with evenly spaced random samples between the two
 * dates. Clone returns a fresh instance that shares the same data context.
 */
using System;
using Meltenex.Infrastructure.UserNotification;
using Meltenex.Infrastructure.WpfHelpers;
using ThopEasyPlus.DataModel;
using System.Linq;

namespace ThopEasyPlus.Development
{
   /// <summary>
   /// CreateDemoDataViewModel delivers the data model for the CreateDemoDataDialogView.
   /// </summary>
   public class CreateDemoDataViewModel : DialogViewModelBase, ICreateDemoDataViewModel
   {
      #region Data members..........................................................................
      /// <summary>
      /// Shared application data: CreateDemoData clears and refills its tables, and Clone hands the
      /// same instance to the copy.
      /// </summary>
      private readonly IDataContext dataContext;

      /// <summary>
      /// Both dates are stored with their kind set to UTC; see the setters.
      /// </summary>
      private DateTime startDate;
      private DateTime endDate;
      /// <summary>
      /// Upper bound for each series; a generated value is this maximum times a random number in
      /// [0, 1).
      /// </summary>
      private double pressurePresetMax;
      private double pressureMeasuredMax;
      private double flowMax;
      private double fluidMax;

      /// <summary>
      /// Number of records generated per table. Defaults come from CalculateDefaultNumberOfSamples,
      /// but the setters accept any value, and a zero or negative count makes the matching loop add
      /// nothing.
      /// </summary>
      private int pressurePresetNumberOfSamples;
      private int pressureMeasuredNumberOfSamples;
      private int flowNumberOfSamples;
      private int fluidNumberOfSamples;
      #endregion

      #region Construction..........................................................................
      /// <summary>
      /// Constructor of CreateDemoDataViewModel.
      /// </summary>
      /// <param name="dataContext">Application data context.</param>
      public CreateDemoDataViewModel(IDataContext dataContext)
      {
         this.dataContext = dataContext;

         // Setting StartDate first recalculates the counts against the still unset end date; they
         // are overwritten once EndDate is set on the next line. The defaults give 5 days, so 120
         // flow and measured pressure samples and 5 preset pressure and fluid samples.
         StartDate = DateTime.Today;
         EndDate = StartDate.AddDays(5);

         PressurePresetMax = 8.0;
         PressureMeasuredMax = 10.0;
         FlowMax = 2000.0;
         FluidMax = 1800.0;
      }
      #endregion Construction.......................................................................

      #region Properties............................................................................

      /// <summary>
      /// StartDate property.
      /// </summary>
      public DateTime StartDate
      {
         get
         {
            return startDate;
         }
         set
         {
            // SpecifyKind only relabels the value as UTC and keeps the clock time, so a picked
            // midnight is treated as UTC midnight.
            startDate = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            RaisePropertyChanged(() => StartDate);
            // Recalculating here overwrites any sample counts the user has edited whenever either
            // date changes.
            CalculateDefaultNumberOfSamples();
         }
      }

      /// <summary>
      /// EndDate property.
      /// </summary>
      public DateTime EndDate
      {
         get
         {
            return endDate;
         }
         set
         {
            endDate = DateTime.SpecifyKind(value, DateTimeKind.Utc);
            RaisePropertyChanged(() => EndDate);
            CalculateDefaultNumberOfSamples();
         }
      }

      /// <summary>
      /// PressurePresetMax property.
      /// </summary>
      public double PressurePresetMax
      {
         get
         {
            return pressurePresetMax;
         }
         set
         {
            pressurePresetMax = value;
            RaisePropertyChanged(() => PressurePresetMax);
         }
      }

      /// <summary>
      /// PressurePresetNumberOfSamples property.
      /// </summary>
      public int PressurePresetNumberOfSamples
      {
         get
         {
            return pressurePresetNumberOfSamples;
         }
         set
         {
            pressurePresetNumberOfSamples = value;
            RaisePropertyChanged(() => PressurePresetNumberOfSamples);
         }
      }

      /// <summary>
      /// PressureMeasuredMax property.
      /// </summary>
      public double PressureMeasuredMax
      {
         get
         {
            return pressureMeasuredMax;
         }
         set
         {
            pressureMeasuredMax = value;
            RaisePropertyChanged(() => PressureMeasuredMax);
         }
      }

      /// <summary>
      /// PressureMeasuredNumberOfSamples property.
      /// </summary>
      public int PressureMeasuredNumberOfSamples
      {
         get
         {
            return pressureMeasuredNumberOfSamples;
         }
         set
         {
            pressureMeasuredNumberOfSamples = value;
            RaisePropertyChanged(() => PressureMeasuredNumberOfSamples);
         }
      }

      /// <summary>
      /// FlowMax property.
      /// </summary>
      public double FlowMax
      {
         get
         {
            return flowMax;
         }
         set
         {
            flowMax = value;
            RaisePropertyChanged(() => FlowMax);
         }
      }

      /// <summary>
      /// FlowNumberOfSamples property.
      /// </summary>
      public int FlowNumberOfSamples
      {
         get
         {
            return flowNumberOfSamples;
         }
         set
         {
            flowNumberOfSamples = value;
            RaisePropertyChanged(() => FlowNumberOfSamples);
         }
      }

      /// <summary>
      /// FluidMax property.
      /// </summary>
      public double FluidMax
      {
         get
         {
            return fluidMax;
         }
         set
         {
            fluidMax = value;
            RaisePropertyChanged(() => FluidMax);
         }
      }

      /// <summary>
      /// FluidNumberOfSamples property.
      /// </summary>
      public int FluidNumberOfSamples
      {
         get
         {
            return fluidNumberOfSamples;
         }
         set
         {
            fluidNumberOfSamples = value;
            RaisePropertyChanged(() => FluidNumberOfSamples);
         }
      }

      /// <summary>
      /// Gets or sets the dialog view model.
      /// </summary>
      /// <remarks>
      /// Needs to be set by the dialog view.
      /// </remarks>
      public IDialogViewModel DialogViewModel { get; set; }
      #endregion Properties.........................................................................

      #region Methods...............................................................................

      /// <summary>
      /// Is called when the dialog is loaded.
      /// </summary>
      public void DialogLoaded()
      {
      }

      /// <summary>
      /// Implements overridden OnDialogOk method. Collects data from the dialog and tries to apply it.
      /// </summary>
      public override void OnDialogOk()
      {
         // Generation runs directly in the OK handler, so the stored tables are replaced without
         // any further confirmation.
         this.CreateDemoData();
      }

      /// <summary>
      /// Clone needs to create a new instance of the view model in order to have an independent dialog view model for
      /// each dialog.
      /// </summary>
      /// <returns></returns>
      public Object Clone()
      {
         // The clone starts from the constructor defaults instead of copying the current dates,
         // maxima or counts.
         return new CreateDemoDataViewModel(this.dataContext);
      }
      #endregion Methods............................................................................

      #region Helpers...............................................................................
      void CalculateDefaultNumberOfSamples()
      {
         // The cast truncates partial days, so 5.9 days gives 5; an end date before the start
         // gives a negative value.
         int days = (int)(EndDate - StartDate).TotalDays;
         // Hourly samples for flow and measured pressure, daily samples for preset pressure and
         // fluid.
         FlowNumberOfSamples = days*24;
         PressureMeasuredNumberOfSamples = days*24;
         PressurePresetNumberOfSamples = days;
         FluidNumberOfSamples = days;
      }

      void CreateDemoData()
      {
         var random = new Random();

         // Clearing all currently stored data
         dataContext.PresetPressureTable.Clear();
         dataContext.MeasuredPressureTable.Clear();
         dataContext.FlowTable.Clear();
         dataContext.FluidTable.Clear();
         dataContext.EventTable.Clear();

         // Each spacing is the whole span in minutes divided by the sample count, rounded to a
         // whole minute. With 5 days (7200 minutes), 120 samples give 60 minutes and 5 samples
         // give 1440. A zero count divides to infinity or NaN, but then the matching loop does not
         // run. Because of the rounding, the last sample may not fall exactly one interval before
         // EndDate.
         TimeSpan timeSpan = EndDate - StartDate;
         double deltaTime;
         // Creating new MeasuredPressureData
         deltaTime = Math.Round(timeSpan.TotalMinutes/PressureMeasuredNumberOfSamples, 0, MidpointRounding.ToEven);
         // Timestamps are StartDate plus i intervals, so the first sample of each table sits
         // exactly at StartDate.
         for (int i = 0; i < PressureMeasuredNumberOfSamples; i++)
         {
            double pressureData = PressureMeasuredMax * random.NextDouble();

            var measuredPressureData = dataContext.MeasuredPressureTable.CreateMeasuredPressureData();
            // StartDate already has kind UTC, so ToUniversalTime leaves it unchanged and these
            // timestamps line up with the other tables.
            measuredPressureData.TimeStamp = StartDate.ToUniversalTime().AddMinutes(deltaTime * i);
            measuredPressureData.PressureData = pressureData;

            dataContext.MeasuredPressureTable.AddMeasuredPressureData(measuredPressureData);
         }

         // Creating new FlowData
         deltaTime = Math.Round(timeSpan.TotalMinutes / FlowNumberOfSamples, 0, MidpointRounding.ToEven);
         for (int i = 0; i < FlowNumberOfSamples; i++)         
         {
            double flowData = FlowMax * random.NextDouble();

            var flowInstance = dataContext.FlowTable.CreateFlowData();
            flowInstance.TimeStamp = StartDate.AddMinutes(deltaTime * i);
            flowInstance.FlowData = flowData;

            dataContext.FlowTable.AddFlowData(flowInstance);
         }

         // Creating new PresetPressureData
         deltaTime = Math.Round(timeSpan.TotalMinutes / PressurePresetNumberOfSamples, 0, MidpointRounding.ToEven);
         for (int i = 0; i < PressurePresetNumberOfSamples; i++)
         {            
            var presetPressureData = dataContext.PresetPressureTable.CreatePresetPressureData();
            presetPressureData.TimeStamp = StartDate.AddMinutes(deltaTime * i);
            presetPressureData.PressureData = PressurePresetMax * random.NextDouble();

            dataContext.PresetPressureTable.AddPresetPressureData(presetPressureData);
         }

         // Creating new FluidData
         deltaTime = Math.Round(timeSpan.TotalMinutes / FluidNumberOfSamples, 0, MidpointRounding.ToEven);
         for (int i = 0; i < FluidNumberOfSamples; i++)
         {
            var fluidData = dataContext.FluidTable.CreateFluidData();
            fluidData.TimeStamp = StartDate.AddMinutes(deltaTime * i);
            fluidData.FluidData = FluidMax * random.NextDouble();

            dataContext.FluidTable.AddFluidData(fluidData);
         }

         // Creating new EventData
         deltaTime = Math.Round(timeSpan.TotalMinutes / FluidNumberOfSamples, 0, MidpointRounding.ToEven);
         // Events reuse the fluid sample count and spacing, so there is one event per fluid
         // sample.
         for (int i = 0; i < FluidNumberOfSamples; i++)
         {
            var eventData                   = dataContext.EventTable.CreateEventData();
            eventData.TimeStamp             = StartDate.AddMinutes(deltaTime * i);
            // Descriptions are numbered from 1: "Event 1", "Event 2" and so on.
            eventData.EventDescription      = string.Format("Event {0}", i + 1);
            // Random codes fall between 0 and the count minus 1, so with 5 events only codes 0 to
            // 4 can occur.
            eventData.EventCode             = (ushort)random.Next(FluidNumberOfSamples);
            eventData.ShortName             = string.Empty;
           
            dataContext.EventTable.AddEventData(eventData);
         }

         //Generating relation between EventData and MaxPressureEvent
         var canisterChangedEventCount = dataContext.EventTable.EventData.Count(eData => eData.EventCode == (int)EventCode.CanisterChanged);
         // If no random code happened to be CanisterChanged, one randomly picked event is switched
         // to it. This guarantees at least one such event whenever any events were created.
         if (canisterChangedEventCount == 0)
         {
             var totalEventCount = dataContext.EventTable.EventData.Count();
             // Guards against an empty table: random.Next(0) returns 0, and ElementAt(0) on an
             // empty sequence would throw.
             if (totalEventCount > 0)
             {
                 var randomIndex = random.Next(totalEventCount);
                 dataContext.EventTable.EventData.ElementAt(randomIndex).EventCode = (ushort)EventCode.CanisterChanged;
             }
         }
      }
      #endregion Helpers............................................................................
   }
}
