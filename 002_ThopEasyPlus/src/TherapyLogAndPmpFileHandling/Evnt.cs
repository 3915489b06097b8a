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
       /// The fields take 21 bytes with Pack of 1, more than the declared Size of 17, which is
       /// therefore not applied; the program reads only SetNegativePressure, at offset 8.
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
