/*
 * Packed 8-byte log trailer of 1+1+2+2+2 bytes: two one-byte temperatures, two 16-bit readings and
 * a 16-bit Crc.
 */
using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8)]
    public struct Logtail
    {
        [MarshalAs(UnmanagedType.I1)] public byte TempDev;

        [MarshalAs(UnmanagedType.I1)] public byte TempAccu;

        [MarshalAs(UnmanagedType.I2)] public short UBat;

        [MarshalAs(UnmanagedType.I2)] public short Charge;

        [MarshalAs(UnmanagedType.U2)] public ushort Crc;
    }
}
