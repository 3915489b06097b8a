/*
 * Three packed floats, average, minimum and maximum, fill exactly the 12 bytes that Size declares.
 */
using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 12)]
    public struct LogValueThopazPlus
    {
        public float Avg;
        public float Min;
        public float Max;
    }
}
