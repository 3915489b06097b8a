/*
 * Checks the binary layout of pump log chunks and headers, the CRC helpers, and EventFilter. Chunk
 * builds a 64-byte chunk with a matching CRC, and PumpFileTests also uses it to write pump files.
 * The layout is checked through Marshal sizes and offsets, then by serialising one chunk and
 * reading its bytes back.
 */
using System.Runtime.InteropServices;
using System.Text;
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using Xunit;

namespace ThopEasyPlus.Tests.TherapyLogAndPmpFileHandling
{
    public class ChunkTests
    {
        /// <summary>
        /// A chunk as the pump writes it: signature, therapy, time, event kind and error code, with
        /// the CRC of its first 62 bytes in the tail.
        /// </summary>
        public static ZaldabexLogChunk Chunk(ZaldabexChunkSignatures signature, ushort therapyId, uint time,
                                             ZaldabexEvents.EventCodes eventCode = ZaldabexEvents.EventCodes.EV_NONE,
                                             ushort errorCode = 0)
        {
            var chunk = new ZaldabexLogChunk();
            chunk.Header.Signature = (uint)signature;
            // Length is the full chunk size, matching the 64 bytes asserted in
            // StructsHaveTheFileLayout.
            chunk.Header.Length = 64;
            chunk.Header.Time = time;
            chunk.Header.TherapyId = therapyId;
            // Event chunks carry an event code and an error code in the union. Any other signature
            // gets log data whose average flow is the time modulo 100; for example, time 160 gives
            // 60.
            if (signature == ZaldabexChunkSignatures.SignatureEventPart)
            {
                chunk.Data.EventData.Event = (byte)eventCode;
                chunk.Data.EventData.ErrorCode = errorCode;
            }
            else
            {
                chunk.Data.LogAData.Flow.Avg = time % 100;
                chunk.Data.LogAData.SetNegativePressure = 2;
            }
            // The CRC covers the first 62 bytes and fills the last two, which are the bytes CrcOK
            // checks.
            chunk.Tail.Crc = ZaldabexCRC.CalculateCrc(StructConverter.SerializeMessage(chunk), 62);
            return chunk;
        }

        [Fact]
        public void StructsHaveTheFileLayout()
        {
            // Header 14 + union 42 + tail 8 makes 64 bytes. The union starts at 14 and the tail at
            // 14 + 42 = 56, so the structs marshal with no padding.
            Assert.Equal(64, Marshal.SizeOf(typeof(ZaldabexLogChunk)));
            Assert.Equal(14, Marshal.SizeOf(typeof(Logheader)));
            Assert.Equal(42, Marshal.SizeOf(typeof(ZaldabexLogUnion)));
            Assert.Equal(8, Marshal.SizeOf(typeof(Logtail)));
            Assert.Equal(14, (int)Marshal.OffsetOf(typeof(ZaldabexLogChunk), "Data"));
            Assert.Equal(56, (int)Marshal.OffsetOf(typeof(ZaldabexLogChunk), "Tail"));
            // GetSize must agree with the marshalled size, since the headers are written and read
            // as raw structs.
            Assert.Equal((int)LegacyFileHeader.GetSize(), Marshal.SizeOf(typeof(LegacyFileHeader)));
            Assert.Equal((int)PumpInfoHeader.GetSize(), Marshal.SizeOf(typeof(PumpInfoHeader)));

            var bytes = StructConverter.SerializeMessage(Chunk(ZaldabexLogChunk.SignatureThopazPlusLog, 7, 1000));
            // The signature's bytes spell LOGA, and the low byte of the therapy id sits at offset
            // 12 of the header.
            Assert.Equal("LOGA", Encoding.ASCII.GetString(bytes, 0, 4));
            Assert.Equal(7, bytes[12]);
            Assert.True(ZaldabexCRC.CrcOK(bytes));
        }

        [Fact]
        public void CrcIsCcittWithTheCrcLittleEndianAtTheEnd()
        {
            // Two trailing zero bytes leave room for the CRC of the first nine; 0x29B1 is the
            // CRC-16 CCITT check value for "123456789".
            var data = Encoding.ASCII.GetBytes("123456789\0\0");
            Assert.Equal(0x29B1, ZaldabexCRC.CalculateCrc(data, 9));

            // CrcOK compares the CRC of all bytes but the last two with those two read low byte
            // first, here 0xB1 then 0x29.
            data[9] = 0xB1;
            data[10] = 0x29;
            Assert.True(ZaldabexCRC.CrcOK(data));
            // A single flipped bit in the data fails the check.
            data[0] ^= 1;
            Assert.False(ZaldabexCRC.CrcOK(data));
            data[0] ^= 1;
            // The same CRC stored high byte first fails as well, so the byte order matters.
            data[9] = 0x29;
            data[10] = 0xB1;
            Assert.False(ZaldabexCRC.CrcOK(data));
        }

        [Fact]
        public void LegacyFileHeaderCrcFollowsItsSetters()
        {
            var header = new LegacyFileHeader();
            // A default header has no valid CRC; the setters recompute it, so the CRC is valid
            // after both have run.
            Assert.False(header.CheckCrc());

            header.SetProductName("ThopEasyPlus");
            header.SetFileVersion(2000);
            Assert.True(header.CheckCrc());
            Assert.Equal("ThopEasyPlus", header.GetProductName());
        }

        [Fact]
        public void EventFilterTellsTerminatorsAndVisibleErrorsApart()
        {
            var start = Chunk(ZaldabexChunkSignatures.SignatureEventPart, 1, 0, ZaldabexEvents.EventCodes.EV_START);
            var stop = Chunk(ZaldabexChunkSignatures.SignatureEventPart, 1, 0, ZaldabexEvents.EventCodes.EV_STOP);
            var set = Chunk(ZaldabexChunkSignatures.SignatureEventPart, 1, 0, ZaldabexEvents.EventCodes.EV_SET);
            // Both are EV_MSG events that differ only in their error code.
            var airLeak = Chunk(ZaldabexChunkSignatures.SignatureEventPart, 1, 0, ZaldabexEvents.EventCodes.EV_MSG, 301);
            var reservoirOpen = Chunk(ZaldabexChunkSignatures.SignatureEventPart, 1, 0, ZaldabexEvents.EventCodes.EV_MSG, 303);

            Assert.True(EventFilter.IsStartEvent(start) && !EventFilter.IsStopEvent(start) && !EventFilter.IsSetEvent(start));
            Assert.True(EventFilter.IsStopEvent(stop) && !EventFilter.IsStartEvent(stop));
            // A set event also counts as a terminator, while a message event does not.
            Assert.True(EventFilter.IsSetEvent(set) && EventFilter.IsTerminator(set));
            Assert.False(EventFilter.IsTerminator(airLeak));

            // In release mode set events and error code 301 are visible, but error code 303 is
            // hidden.
            Assert.True(EventFilter.IsVisibleInReleaseMode(set));
            Assert.True(EventFilter.IsVisibleInReleaseMode(airLeak));
            Assert.False(EventFilter.IsVisibleInReleaseMode(reservoirOpen));
        }
    }
}
