/*
 * Checks how TherapyLogFileHandler splits a pump file into one log file per therapy, how single
 * chunks are validated, and how PumpFile reads the headers. xUnit builds a new instance for each
 * test, so each test gets its own random temp folder. The constructor creates the folder and
 * Dispose deletes it. WritePumpFile writes a legacy header, a pump info header with serial 1234
 * and then chunks from ChunkTests.Chunk; the log files land in the same folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.TherapyLogAndPmpFileHandling;
using Xunit;
using static ThopEasyPlus.Tests.TherapyLogAndPmpFileHandling.ChunkTests;

namespace ThopEasyPlus.Tests.TherapyLogAndPmpFileHandling
{
    public class PumpFileTests : IDisposable
    {
        /// <summary>
        /// The two headers written before the first chunk; each generated log file must start with
        /// these bytes.
        /// </summary>
        private const int HeadersSize = 28 + 63;

        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PumpFileTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Each call overwrites the same ThopEasyPlus.pmp. When validHeader is false, the legacy
        /// header keeps its defaults, whose CRC check fails. extraBytes appends zero bytes, so the
        /// file does not end on a chunk boundary.
        /// </summary>
        private string WritePumpFile(bool validHeader, IEnumerable<ZaldabexLogChunk> chunks, int extraBytes = 0)
        {
            var path = Path.Combine(folder, "ThopEasyPlus.pmp");
            var header = new LegacyFileHeader();
            if (validHeader)
            {
                header.SetProductName("ThopEasyPlus");
                header.SetFileVersion(2000);
            }
            var info = new PumpInfoHeader();
            info.SetSerial("1234");
            using (var fs = new FileStream(path, FileMode.Create))
            {
                StructConverter.SaveStruct(fs, header);
                StructConverter.SaveStruct(fs, info);
                foreach (var chunk in chunks)
                {
                    StructConverter.SaveStruct(fs, chunk);
                }
                fs.Write(new byte[extraBytes], 0, extraBytes);
            }
            return path;
        }

        private static byte[] Bytes(IEnumerable<ZaldabexLogChunk> chunks)
        {
            return chunks.SelectMany(StructConverter.SerializeMessage).ToArray();
        }

        private static IList<IDictionary<Type, object>> ValidateChunk(ZaldabexLogChunk chunk)
        {
            // ValidateChunk is private static and is reached through reflection. It returns one
            // dictionary per error, keyed by type, and an empty list for a valid chunk.
            var validate = typeof(TherapyLogFileHandler).GetMethod("ValidateChunk", BindingFlags.NonPublic | BindingFlags.Static);
            return (IList<IDictionary<Type, object>>)validate.Invoke(null, new object[] { chunk });
        }

        [Fact]
        public void PumpFileIsSplitIntoOneLogFilePerTherapy()
        {
            var therapy5 = new[]
            {
                Chunk(ZaldabexChunkSignatures.SignatureEventPart, 5, 100, ZaldabexEvents.EventCodes.EV_START),
                Chunk(ZaldabexChunkSignatures.SignatureThopazPlusLog, 5, 160),
                Chunk(ZaldabexChunkSignatures.SignatureEventPart, 5, 220, ZaldabexEvents.EventCodes.EV_STOP)
            };
            var therapy6 = new[]
            {
                Chunk(ZaldabexChunkSignatures.SignatureEventPart, 6, 300, ZaldabexEvents.EventCodes.EV_START),
                Chunk(ZaldabexChunkSignatures.SignatureThopazPlusLog, 6, 360)
            };
            // Therapy 6 has no stop event and still gets a file of its own.
            var pumpFilePath = WritePumpFile(true, therapy5.Concat(therapy6));
            var headers = File.ReadAllBytes(pumpFilePath).Take(HeadersSize);
            var handler = new TherapyLogFileHandler();

            // The second run finds the files already in place and writes copies with a (1) suffix
            // instead of overwriting them.
            handler.CreateLogFilesFromPumpFile(FileType.pmp, pumpFilePath, folder);
            handler.CreateLogFilesFromPumpFile(FileType.pmp, pumpFilePath, folder);

            // A file is named serial_therapyid.log; its content is the headers followed by exactly
            // that therapy's chunks.
            Assert.Equal(headers.Concat(Bytes(therapy5)), File.ReadAllBytes(Path.Combine(folder, "1234_5.log")));
            Assert.Equal(headers.Concat(Bytes(therapy6)), File.ReadAllBytes(Path.Combine(folder, "1234_6.log")));
            Assert.Equal(headers.Concat(Bytes(therapy5)), File.ReadAllBytes(Path.Combine(folder, "1234_5(1).log")));
            Assert.True(File.Exists(Path.Combine(folder, "1234_6(1).log")));

            // The third run makes the (2) copies. After (1) is deleted, the fourth run writes (3),
            // so the freed number is not reused.
            handler.CreateLogFilesFromPumpFile(FileType.pmp, pumpFilePath, folder);
            File.Delete(Path.Combine(folder, "1234_5(1).log"));
            handler.CreateLogFilesFromPumpFile(FileType.pmp, pumpFilePath, folder);
            Assert.True(File.Exists(Path.Combine(folder, "1234_5(3).log")));
        }

        [Fact]
        public void WrongCrcUnknownSignatureAndBrokenFilesAreReported()
        {
            var wrongCrc = Chunk(ZaldabexChunkSignatures.SignatureThopazPlusLog, 5, 100);
            // Flipping one bit of the stored CRC makes only the CRC check fail.
            wrongCrc.Tail.Crc ^= 1;
            // Chunk still gives this chunk a matching CRC, so the signature is its only fault.
            var unknown = Chunk((ZaldabexChunkSignatures)0x58474F4C, 5, 100);

            Assert.Empty(ValidateChunk(Chunk(ZaldabexChunkSignatures.SignatureEventPart, 5, 100)));
            Assert.Equal(ErrorType.ErrorTypes.CrcError, ValidateChunk(wrongCrc).Single()[typeof(ErrorType)]);
            Assert.Equal(ErrorType.ErrorTypes.UnknownSignature, ValidateChunk(unknown).Single()[typeof(ErrorType)]);

            // With an invalid legacy header, PumpFile reports a placeholder serial number and
            // product name even though the info header holds 1234.
            using (var fs = new FileStream(WritePumpFile(false, new ZaldabexLogChunk[0]), FileMode.Open))
            {
                var pumpFile = new PumpFile(fs, ApplicationRunningMode.ReleaseMode);
                pumpFile.AddLogChunk(unknown);

                Assert.Equal("#######", pumpFile.SerialNumber);
                Assert.Equal("Unknown", pumpFile.FileHeader.GetProductName());
                Assert.Equal(ErrorType.ErrorTypes.UnknownSignature, pumpFile.Errors.Single()[typeof(ErrorType)]);
            }

            var truncated = WritePumpFile(true, new[] { unknown }, 10);
            // Ten bytes after the last chunk do not form a whole chunk, so InvalidDataException is
            // thrown; passing FileType.Log for the same file throws ArgumentException.
            Assert.Throws<InvalidDataException>(() => new TherapyLogFileHandler().CreateLogFilesFromPumpFile(FileType.pmp, truncated, folder));
            Assert.Throws<ArgumentException>(() => new TherapyLogFileHandler().CreateLogFilesFromPumpFile(FileType.Log, truncated, folder));
        }

        [Fact]
        public void ExampleLogFileReadsBackWithItsChunks()
        {
            // There must be exactly one example file; Single throws otherwise.
            using (var fs = new FileStream(ApplicationPaths.ExampleFiles.Single(), FileMode.Open, FileAccess.Read))
            {
                // The PumpFile constructor reads the headers and leaves the stream at the first
                // chunk, so the loop reads whole chunks up to the end.
                var pumpFile = new PumpFile(fs, ApplicationRunningMode.ReleaseMode);
                var chunks = new List<ZaldabexLogChunk>();
                while (fs.Position < fs.Length)
                {
                    chunks.Add(StructConverter.ReadStruct<ZaldabexLogChunk>(fs));
                }

                Assert.Equal("12345678", pumpFile.SerialNumber);
                Assert.Equal(28, chunks.Count);
                // Every chunk of the example passes validation; the first is a start event and the
                // last a stop event.
                Assert.All(chunks, chunk => Assert.Empty(ValidateChunk(chunk)));
                Assert.True(EventFilter.IsStartEvent(chunks.First()) && EventFilter.IsStopEvent(chunks.Last()));
            }
        }
    }
}
