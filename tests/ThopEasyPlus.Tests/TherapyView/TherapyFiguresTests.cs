/*
 * Drives the therapy pane end to end. The test builds a document with flow, pressure and
 * stop-event samples, opens it through OpenDocumentCommand and reads the figures shown by the flow
 * and pressure view models. It then checks that NewDocumentCommand clears them. The view models
 * get the command handler and data context from the service locator, so the constructor registers
 * both before creating TherapyViewModel. The collection attribute keeps these tests apart from
 * others that set the global locator.
 */
using System;
using CommonServiceLocator;
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.Tests.DataModel;
using ThopEasyPlus.TherapyView;
using ThopEasyPlusRes;
using Unity;
using Xunit;

namespace ThopEasyPlus.Tests.TherapyView
{
    [Collection(ApplicationStateCollection.Name)]
    public class TherapyFiguresTests
    {
        /// <summary>
        /// All samples are placed at minute offsets from this time: samples at 0 and 60, and
        /// optionally 180; stops at 10 and 120.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2015, 7, 3, 10, 0, 0);

        private readonly CommandHandler commandHandler = new CommandHandler();
        private readonly DocumentDataContext dataContext = new DocumentDataContext();
        private readonly TherapyViewModel therapyViewModel;

        public TherapyFiguresTests()
        {
            // The pane as MainWindowViewModel creates it, its view models taking the command
            // handler and the document from the locator.
            var container = new UnityContainer();
            container.RegisterInstance<ICommandHandler>(commandHandler);
            container.RegisterInstance<IDataContext>(dataContext);
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));
            therapyViewModel = new TherapyViewModel();

            AddSample(0, 12.34, -8);
            AddSample(60, 3, -12);
            AddStop(10);
            AddStop(120);
        }

        /// <summary>
        /// Adds a flow record, a measured-pressure record and a preset-pressure record at the same
        /// time stamp; the preset value keeps its default.
        /// </summary>
        private void AddSample(int minutes, double flow, double pressure)
        {
            var flowData = dataContext.FlowTable.CreateFlowData();
            flowData.TimeStamp = Start.AddMinutes(minutes);
            flowData.FlowData = flow;
            dataContext.FlowTable.AddFlowData(flowData);
            var pressureData = dataContext.MeasuredPressureTable.CreateMeasuredPressureData();
            pressureData.TimeStamp = Start.AddMinutes(minutes);
            pressureData.PressureData = pressure;
            dataContext.MeasuredPressureTable.AddMeasuredPressureData(pressureData);
            var presetPressureData = dataContext.PresetPressureTable.CreatePresetPressureData();
            presetPressureData.TimeStamp = Start.AddMinutes(minutes);
            dataContext.PresetPressureTable.AddPresetPressureData(presetPressureData);
        }

        private void AddStop(int minutes)
        {
            var eventData = dataContext.EventTable.CreateEventData();
            eventData.TimeStamp = Start.AddMinutes(minutes);
            eventData.ShortName = EventDataRes.TypeEvntStopShort;
            dataContext.EventTable.AddEventData(eventData);
        }

        /// <summary>
        /// Opens a file through the command; any existing file opens without the dialog.
        /// </summary>
        private void OpenDocument()
        {
            new OpenDocumentCommand(commandHandler, dataContext, null).Execute(typeof(TherapyFiguresTests).Assembly.Location);
        }

        [Fact]
        public void AnOpenedDocumentShowsTheFlowAndPressureExtremesAndTheInterruptions()
        {
            OpenDocument();

            var flow = therapyViewModel.FlowViewModel;
            // Flow figures are formatted to one decimal, so the 12.34 sample reads 12.3.
            // Formatting the expected value the same way keeps the check independent of culture.
            Assert.Equal(12.3.ToString("0.0"), flow.FlowMax);
            Assert.Equal(3.0.ToString("0.0"), flow.FlowMin);
            // The maximum flow comes from the sample at minute 0, so its date is the date of
            // Start.
            Assert.Equal(Start.ToShortDateString(), flow.FlowMaxDate);
            var pressure = therapyViewModel.PressureViewModel;
            Assert.True(pressure.IsPressureValueVisible);
            // Pressure extremes are raw doubles: -8 at minute 0 is the maximum and -12 at minute
            // 60 is the minimum.
            Assert.Equal(-8, pressure.MaxPressure);
            Assert.Equal(-12, pressure.MinPressure);
            // The last stop ends the therapy unless pressure data follows it.
            Assert.Equal("1", pressure.NumberOfInterrupts);

            // A sample at minute 180 now follows the stop at 120, so after reopening both stops
            // count as interruptions.
            AddSample(180, 5, -10);
            OpenDocument();
            Assert.Equal("2", pressure.NumberOfInterrupts);
        }

        [Fact]
        public void ANewDocumentClearsTheFigures()
        {
            OpenDocument();

            new NewDocumentCommand(commandHandler).Execute(null);

            Assert.Equal(string.Empty, therapyViewModel.FlowViewModel.FlowMax);
            Assert.Equal(string.Empty, therapyViewModel.FlowViewModel.FlowMinDate);
            Assert.False(therapyViewModel.PressureViewModel.IsPressureValueVisible);
            // Once cleared, the pressure extremes become NaN rather than zero, while the text
            // figures become empty strings.
            Assert.True(double.IsNaN(therapyViewModel.PressureViewModel.MaxPressure));
            Assert.Equal(string.Empty, therapyViewModel.PressureViewModel.NumberOfInterrupts);
        }
    }
}
