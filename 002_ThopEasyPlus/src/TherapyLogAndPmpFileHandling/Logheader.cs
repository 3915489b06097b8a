/*
 * Packed 14-byte log header of 4+2+2+4+2 bytes, where each MarshalAs fixes the field's unmanaged
 * width to its unsigned type.
 */
using System;
using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 14)]
    public struct Logheader
    {
        [MarshalAs(UnmanagedType.U4)] public UInt32 Signature;

        [MarshalAs(UnmanagedType.U2)] public UInt16 Version;

        [MarshalAs(UnmanagedType.U2)] public UInt16 Length;

        [MarshalAs(UnmanagedType.U4)] public UInt32 Time;

        [MarshalAs(UnmanagedType.U2)] public UInt16 TherapyId;
    }
}
