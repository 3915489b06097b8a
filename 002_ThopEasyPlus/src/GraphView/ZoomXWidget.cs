/*
 * Lets the user zoom the graph's time axis by dragging with the left mouse button. Mouse down
 * records the start x and shows a rectangle whose height runs between the screen positions of the
 * kPa axis maximum and the mL/min axis minimum. Mouse move updates only the end x. Mouse up hides
 * the rectangle, zooms the date-time axis between the two x positions and redraws the plot. After
 * every mouse up the widget clears the tool's checked state and executes the zoom tool command.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Meltenex.Infrastructure.Commanding;
using CommonServiceLocator;
using OxyPlot;
using OxyPlot.Axes;
using Plot = OxyPlot.Wpf.Plot;

namespace ThopEasyPlus.GraphView
{
    public class ZoomXWidget : IWidget
    {
        private readonly ZoomXToolData commandData;
        private readonly DateTimeAxis dateTimeAxis;
        private readonly LinearAxis linearAxisKPa;
        private readonly LinearAxis linearAxisMlMin;
        /// <summary>
        /// These are screen coordinates. The y values are fixed at mouse down so the rectangle
        /// always keeps the same height, and only endX follows the mouse.
        /// </summary>
        private double endX;
        private double endY;
        private bool isLeftMouseButtonDown;
        private double startX;
        private double startY;

        public ZoomXWidget(ZoomXToolData commandData, DateTimeAxis dateTimeAxis,
                           LinearAxis linearAxisKPa, LinearAxis linearAxisMlMin)
        {
            this.commandData = commandData;
            this.dateTimeAxis = dateTimeAxis;
            this.linearAxisKPa = linearAxisKPa;
            this.linearAxisMlMin = linearAxisMlMin;

            isLeftMouseButtonDown = false;
        }

        public void OnMouseDown(object sender, OxyMouseDownEventArgs eventArgs)
        {
            Plot plot = sender as Plot;
            if (plot != null)
            {
                if (eventArgs.ChangedButton == OxyMouseButton.Left)
                {
                    isLeftMouseButtonDown = true;

                    startX = eventArgs.Position.X;
                    startY = linearAxisKPa.Transform(linearAxisKPa.ActualMaximum);
                    endX = eventArgs.Position.X;
                    endY = linearAxisMlMin.Transform(linearAxisMlMin.ActualMinimum);

                    // Min and Max put the two corners in order, giving a rectangle of non-negative
                    // size whichever way the user drags; for example, start 300 and end 120 give
                    // left 120 and right 300.
                    OxyRect zoomArea = OxyRect.Create(Math.Min(startX, endX),
                        Math.Min(startY, endY),
                        Math.Max(startX, endX),
                        Math.Max(startY, endY));
                    plot.ShowZoomRectangle(zoomArea);
                }
            }
        }

        /// <summary>
        /// Keyboard and mouse-wheel input are ignored while this widget handles the plot.
        /// </summary>
        public void OnKeyDown(KeyEventArgs eventArgs)
        {
        }

        public void OnKeyUp(KeyEventArgs eventArgs)
        {
        }


        public void OnMouseMove(object sender, OxyMouseEventArgs eventArgs)
        {
            if (isLeftMouseButtonDown)
            {
                // resize selection area
                Plot plot = sender as Plot;
                if (plot != null)
                {
                    endX = eventArgs.Position.X;

                    OxyRect zoomArea = OxyRect.Create(Math.Min(startX, endX),
                        Math.Min(startY, endY),
                        Math.Max(startX, endX),
                        Math.Max(startY, endY));
                    plot.ShowZoomRectangle(zoomArea);
                }
            }
        }

        /// <summary>
        /// The reset and the tool command run even when no left-button drag started here, for
        /// example on a right-button release.
        /// </summary>
        public void OnMouseUp(object sender, OxyMouseEventArgs eventArgs)
        {
            Plot plot = sender as Plot;
            if (plot != null)
            {
                if (isLeftMouseButtonDown)
                {
                    plot.HideZoomRectangle();
                    // Only the date-time axis is zoomed; the value axes keep their range. A click
                    // without a drag leaves the axis as it is.
                    if (startX != endX)
                    {
                        ZoomAxis(dateTimeAxis, startX, endX);
                    }
                    plot.InvalidatePlot(true);
                }
            }

            isLeftMouseButtonDown = false;
            commandData.IsChecked = false;
            IZoomXTool tool = ServiceLocator.Current.GetInstance<IZoomXTool>();
            tool.Execute(null);
        }


        public void OnMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Converts the screen positions to axis data values and zooms to them; for a date-time
        /// axis these are OxyPlot's double values for dates.
        /// </summary>
        private void ZoomAxis(Axis axis, double startPoint, double endPoint)
        {
            double minValueData = axis.InverseTransform(startPoint);
            double maxValueData = axis.InverseTransform(endPoint);

            axis.Zoom(minValueData, maxValueData);
        }
    }
}
