/*
 * Works as a multi-value converter mainly for its side effect. Given the items grid and its
 * container canvas, it animates the grid's Canvas.Top over 100 ms so that the selected row sits
 * centred in the canvas. The row height comes from the grid's first ContentPresenter and the index
 * from the ITumblerColumn in the grid's Tag. It returns values[3] unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace ObleRen.Controls
{
    internal class TumblerColumnToOffsetConverter : IMultiValueConverter
    {
        public object Convert(
            object[] values,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // values[0] must be the items grid, values[1] the canvas and values[3] the returned
            // value; values[2] is not read.
            Grid itemsGrid = values[0] as Grid;
            Canvas containerCanvas = values[1] as Canvas;

            if (itemsGrid != null && containerCanvas != null)
            {
                ITumblerColumn column = itemsGrid.Tag as ITumblerColumn;
                ContentPresenter tumblerItemPresenter =
                    itemsGrid.FindChild<ContentPresenter>(string.Empty, 0);

                if (column != null && tumblerItemPresenter != null)
                {
                    double tumblerHeight = tumblerItemPresenter.ActualHeight;
                    // Example: canvas 200 high, rows 40, index 2 gives 100 - 20 - 80 = 0, so the
                    // third row is centred.
                    double offset = containerCanvas.ActualHeight / 2 - tumblerHeight / 2;
                    offset -= tumblerHeight * column.SelectedIndex;

                    DoubleAnimation animation = new DoubleAnimation();
                    // Starting from the current top lets the snap continue smoothly from wherever
                    // a drag left the grid.
                    animation.From = Canvas.GetTop(itemsGrid);
                    animation.To = offset;
                    animation.Duration =
                        new Duration(TimeSpan.FromMilliseconds(100));
                    itemsGrid.BeginAnimation(Canvas.TopProperty, animation);
                }
            }

            // Return values[3] so that NULL would not be returned.
            return values[3];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
