/*
 * Confirming the demo-data dialog fills the document with generated samples from StartDate up to
 * EndDate. The dialog is confirmed twice, yet the counts match a single two-day set, so a second
 * confirm replaces the data rather than appending to it.
 */
using System;
using System.Linq;
using ThopEasyPlus.Development;
using ThopEasyPlus.Tests.DataModel;
using Xunit;

namespace ThopEasyPlus.Tests.Development
{
    public class CreateDemoDataViewModelTests
    {
        [Fact]
        public void OnDialogOk_ReplacesTheDocumentWithSamplesInsideTheRange()
        {
            var dataContext = new DocumentDataContext();
            var viewModel = new CreateDemoDataViewModel(dataContext);
            var start = new DateTime(2020, 3, 1);
            viewModel.StartDate = start;
            viewModel.EndDate = start.AddDays(2);

            viewModel.OnDialogOk();
            viewModel.OnDialogOk();

            var flow = dataContext.FlowTable.FlowData.ToList();
            // Two days give 48 flow and 48 measured-pressure samples, 24 a day. Preset pressure,
            // fluid and event rows number 2 each, one a day.
            Assert.Equal(48, flow.Count);
            Assert.Equal(48, dataContext.MeasuredPressureTable.MeasuredPressureData.Count());
            Assert.Equal(2, dataContext.PresetPressureTable.PresetPressureData.Count());
            Assert.Equal(2, dataContext.FluidTable.FluidData.Count());
            Assert.Equal(start, flow.Min(f => f.TimeStamp));
            // EndDate is exclusive: the first sample sits exactly at StartDate, and the latest
            // falls before EndDate.
            Assert.True(flow.Max(f => f.TimeStamp) < start.AddDays(2));
            Assert.All(flow, f => Assert.InRange(f.FlowData, 0, viewModel.FlowMax));
            var events = dataContext.EventTable.EventData.ToList();
            Assert.Equal(2, events.Count);
            Assert.Contains(events, e => e.EventCode == 511);
        }
    }
}
