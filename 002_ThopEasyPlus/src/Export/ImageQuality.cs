/*
 * Image quality levels, whose underlying integer values rise with quality.
 */
namespace ThopEasyPlus.Export
{
    public enum ImageQuality
    {
        Standard = 96,
        High = 200,
        VeryHigh = 300
    };
}
