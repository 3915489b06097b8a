/*
 * Packed layout of a log record built from two four-value statistics.
 */
using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// The fields take 16+16+4+4 = 40 bytes, and Size = 42 pads the struct to 42.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 42)]
    public struct LogD
    {
        public LogValue Flow;

        public LogValue NegativePressure;

        public float SetNegativePressure;

        public int MotorTime;
    }
}
