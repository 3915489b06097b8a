using System.Runtime.InteropServices;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// One 64-byte record of a therapy log or pump file: header (14), data (42) and tail (8), whose
    /// last two bytes are the CRC of the 62 bytes before them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 64)]
    public struct ZaldabexLogChunk
    {
        public const ZaldabexChunkSignatures SignatureThopazPlusLog = ZaldabexChunkSignatures.SignatureThopazPlusLog;
        public const ZaldabexChunkSignatures SignatureThopazLog = ZaldabexChunkSignatures.SignatureThopazLog;
        public const ZaldabexChunkSignatures SignatureEventPart = ZaldabexChunkSignatures.SignatureEventPart;

        public Logheader Header;

        public ZaldabexLogUnion Data;

        public Logtail Tail;
    }
}
