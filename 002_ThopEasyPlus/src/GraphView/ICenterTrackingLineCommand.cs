/*
 * Empty command interface tying ICommand to CenterTrackingLineCommandData as its data type.
 */
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.GraphView
{
    public interface ICenterTrackingLineCommand : ICommand<CenterTrackingLineCommandData>
    {
    }
}
