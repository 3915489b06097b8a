/*
 * Implements a one-shot vertical zoom gesture on an OxyPlot WPF plot. Pressing the left button
 * shows a zoom rectangle, dragging moves its vertical edge, and releasing sets every slider's
 * thumb to the data value under the pointer. The three mouse handlers share the start and end
 * coordinates and the button flag, so OnMouseDown must come before the moves and the release for a
 * zoom to apply. Keyboard and wheel input are ignored. After any release, the widget unchecks its
 * tool's command data and executes the IZoomYTool command resolved from the service locator.
 */
using System;
using System.Windows.Input;
using CommonServiceLocator;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Wpf;

namespace ThopEasyPlus.GraphView
{
    public class ZoomYWidget : IWidget
    {
        private readonly ZoomYToolData commandData;

        private readonly DateTimeAxis dateTimeAxis;

        /// <summary>
        /// Each entry pairs a vertical axis with the view model property its slider thumb writes,
        /// and all entries are zoomed together by one gesture.
        /// </summary>
        private readonly SliderSettings[] sliderSettings;

        private double startX;

        private double startY;

        private double endX;

        private double endY;

        private bool isLeftMouseButtonDown;

        public ZoomYWidget(ZoomYToolData commandData, DateTimeAxis dateTimeAxis, params SliderSettings[] sliderSettings)
        {
            this.commandData = commandData;
            this.dateTimeAxis = dateTimeAxis;
            this.sliderSettings = sliderSettings;
            isLeftMouseButtonDown = false;
        }

        #region IWidget Members

        public void OnKeyDown(KeyEventArgs eventArgs)
        {
        }

        public void OnKeyUp(KeyEventArgs eventArgs)
        {
        }

        public void OnMouseDown(object sender, OxyMouseDownEventArgs eventArgs)
        {
            var currentPlot = sender as Plot;
            if ((currentPlot != null) && (eventArgs.ChangedButton == OxyMouseButton.Left))
            {
                isLeftMouseButtonDown = true;
                // Horizontally, the rectangle always spans the full visible date range. The x
                // values are set here and do not change during the drag.
                startX = dateTimeAxis.Transform(dateTimeAxis.ActualMinimum);
                // The fixed vertical edge is the smallest screen coordinate among the slider axes'
                // minimums. The moving edge starts at the pointer.
                startY = FindSmallestYValue();
                endX = dateTimeAxis.Transform(dateTimeAxis.ActualMaximum);
                endY = eventArgs.Position.Y;
                // OxyRect.Create takes two corner points. Min and Max order those corners
                // correctly whichever side of startY the pointer is on.
                OxyRect r = OxyRect.Create(Math.Min(startX, endX), Math.Min(startY, endY), Math.Max(startX, endX),
                                           Math.Max(startY, endY));
                currentPlot.ShowZoomRectangle(r);
            }
        }

        public void OnMouseMove(object sender, OxyMouseEventArgs eventArgs)
        {
            if (isLeftMouseButtonDown)
            {
                var currentPlot = sender as Plot;
                if (currentPlot != null)
                {
                    // Only the vertical end follows the pointer; startX, endX and startY keep the
                    // values set on mouse down.
                    endY = eventArgs.Position.Y;
                    OxyRect r = OxyRect.Create(Math.Min(startX, endX), Math.Min(startY, endY), Math.Max(startX, endX),
                                               Math.Max(startY, endY));
                    currentPlot.ShowZoomRectangle(r);
                }
            }
        }

        public void OnMouseUp(object sender, OxyMouseEventArgs eventArgs)
        {
            var currentPlot = sender as Plot;
            if ((currentPlot != null) && (isLeftMouseButtonDown))
            {
                currentPlot.HideZoomRectangle();

                {
                    foreach (SliderSettings sliderSetting in sliderSettings)
                    {
                        ZoomAxis(sliderSetting, endY);
                    }
                    currentPlot.InvalidatePlot(true);
                }
            }

            // These steps run on every mouse-up, even when no zoom was applied, so the tool
            // switches off after a single use.
            isLeftMouseButtonDown = false;

            commandData.IsChecked = false;
            var zoomCommand = ServiceLocator.Current.GetInstance<IZoomYTool>();
            zoomCommand.Execute(null);
        }

        public void OnMouseWheel(object sender, MouseWheelEventArgs eventArgs)
        {
        }

        #endregion

        private void ZoomAxis(SliderSettings settings, double endPoint)
        {
            Axis graphAxis = settings.Axis;

            // The final pixel y is converted back into each axis's own data units, so axes with
            // different scales each get their own value. That value is then raised to
            // MinRangeLimit if it falls below it; with a limit of 0, an inverse result of -3
            // becomes 0. MaxRangeLimit is not applied here.
            double convertedEndPoint = graphAxis.InverseTransform(endPoint);
            if (convertedEndPoint < settings.MinRangeLimit)
            {
                convertedEndPoint = settings.MinRangeLimit;
            }
            settings.ThumbValue = convertedEndPoint;
        }

        private double FindSmallestYValue()
        {
            // Starts at double.MaxValue so the first axis always replaces it. With no slider
            // settings, this value is returned unchanged.
            double returnValue = double.MaxValue;

            foreach (SliderSettings sliderSetting in sliderSettings)
            {
                Axis graphAxis = sliderSetting.Axis;

                double convertedEndPoint = graphAxis.Transform(graphAxis.ActualMinimum);

                returnValue = returnValue < convertedEndPoint ? returnValue : convertedEndPoint;
            }

            return returnValue;
        }
    }
}
