using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Event record with embedded text, structure alignment set to: 1 Byte without padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 42)]
    public struct EvntTxt
    {
        /// <summary>
        /// The fixed part takes 8 bytes, and TheText marks where the text area begins, filling up
        /// to the Size of 42.
        /// </summary>
        public uint Ticks;

        public byte Event;

        public byte ErrorMessage;

        public ushort ErrorCode;

        public byte TheText;
    };
}
