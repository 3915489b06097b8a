using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    ////\brief This union is used to get different structure pointers to the log data.
    ////\remark structure alignment set to: 1 Byte without padding
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size=42)]
    public struct ZaldabexLogUnion
    {
        /// <summary>
        /// All fields share offset 0, so the same 42 bytes can be read as any record type.
        /// </summary>
        [FieldOffset(0)]
        public LogA LogAData;
        [FieldOffset(0)]
        public Evnt EventData;
        [FieldOffset(0)]
        public EvntTxt EventTextData;
        [FieldOffset(0)]
        public LogD LogDData;
    }
}
