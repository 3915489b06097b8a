using System;
using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Event record of the therapy log, structure alignment set to: 1 Byte without padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 17)]
    public struct Evnt
    {
       /// <summary>
       /// The field sizes add up to 17 bytes with Pack of 1, and the declared Size must match the
       /// device record.
       /// </summary>
       public uint Ticks;
       /// <summary>
       /// Event
       /// </summary>
       public byte Event;
       /// <summary>
       /// Error
       /// </summary>
       public byte ErrorMessage;
       /// <summary>
       /// Error
       /// </summary>
       public ushort ErrorCode;
       /// <summary>
       /// Event specific data
       /// </summary>
       public float SetNegativePressure;
       /// <summary>
       /// Event specific data
       /// </summary>
       public byte ChargeState;
       /// <summary>
       /// Event specific data
       /// </summary>
       public float MotorTime;
       /// <summary>
       /// Event specific data
       /// </summary>
       public float TreatmentTime;
    };
}
