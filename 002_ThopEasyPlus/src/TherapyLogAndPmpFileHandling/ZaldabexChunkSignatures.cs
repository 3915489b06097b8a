using ThopEasyPlus.DataModel;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Pre-defined signature-identifiers for distinguishing the file
    /// definitions during the initial evaluation.
    /// </summary>
    /// <remark>Each structure is 4-Bytes long</remark>
    public enum ZaldabexChunkSignatures : uint
    {
        /// <summary>
        /// Each value is the first 4 bytes of a chunk, read as a little-endian uint.
        /// </summary>
        SignatureEventPart   = 0x544E5645,
        SignatureThopazPlusLog = 0x41474F4C,
        SignatureThopazLog     = 0x44474F4C,
    };
}
