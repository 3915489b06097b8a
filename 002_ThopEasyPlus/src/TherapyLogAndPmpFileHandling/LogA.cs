/*
 * Packed byte layout of one log record with reservoir and fluid fields.
 */
using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// With Pack = 1 and no Size, the fields sit back to back, 12+12+4+4+1+2+2 = 37 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LogA
    {
        public LogValueThopazPlus Flow;

        public LogValueThopazPlus NegativePressure;

        public float SetNegativePressure;

        public int MotorTime;

        public byte Reservoir;

        public ushort FluidLevel;

        public ushort FluidAmount;
    }
}
