/*
 * Input contract for graph widgets: key events use WPF arguments, mouse down, move and up use
 * OxyPlot arguments, and the wheel uses WPF's.
 */
using System.Windows.Input;
using OxyPlot;

namespace ThopEasyPlus.GraphView
{
    public interface IWidget
    {
        void OnKeyDown(KeyEventArgs eventArgs);
        void OnKeyUp(KeyEventArgs eventArgs);
        void OnMouseDown(object sender, OxyMouseDownEventArgs eventArgs);
        void OnMouseMove(object sender, OxyMouseEventArgs eventArgs);
        void OnMouseUp(object sender, OxyMouseEventArgs eventArgs);
        void OnMouseWheel(object sender, MouseWheelEventArgs eventArgs);
    }
}
