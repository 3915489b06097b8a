/*
 * Four packed floats form one statistic of average, minimum, maximum and Var, 4×4 bytes matching
 * Size = 16.
 */
using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 16)]
    public struct LogValue
    {
        public float Avg;
        public float Min;
        public float Max;
        public float Var;
    }
}
