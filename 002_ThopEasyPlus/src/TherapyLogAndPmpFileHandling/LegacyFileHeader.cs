using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    ///  Contains structure for Thopaz+ file header
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 28)]
    public struct LegacyFileHeader
    {
        /// <summary>
        /// This byte marks the start of a 20-byte ASCII name area at offsets 0 to 19; the other
        /// bytes are reached by pointer.
        /// </summary>
        [FieldOffset(0)]
        private byte ProductName;	                                // ( "Thopaz+" ) fixed product name value
        /// <summary>
        /// The version is at offset 20 and the CRC at offset 24; together they give the total Size
        /// of 28.
        /// </summary>
        [FieldOffset(20)]
        private uint FileVersion;	                                // ( 2000 ) fixed file version value
        [FieldOffset(24)]
        private uint Crc;                                           // crc value

        // we define property to set correctly the \0 character when handling strings
        public string GetProductName()
        {
            return StructConverter.ExtractString<LegacyFileHeader>(this, 0, 19);
        }

        /// <summary>
        /// Copies at most 20 bytes, including the terminating zero, into the name area. A name of
        /// 20 or more characters is cut off at 20 bytes.
        /// </summary>
        public unsafe void SetProductName(string productName)
        {
            byte[] data = Encoding.ASCII.GetBytes(productName + "\0");

            fixed (byte* headerArrayPointer = &ProductName)
            {
                for (int i = 0; i < Math.Min(20, data.Length); i++)
                {
                    headerArrayPointer[i] = data[i];
                }
            }
            // Every setter recomputes the CRC, so the stored CRC always matches the last change.
            AppendCrc();
        }

        public void SetFileVersion(uint version)
        {
            FileVersion = version;
            AppendCrc();
        }

        public uint GetFileVersion()
        {
            return FileVersion;
        }

        /// <summary>
        /// Checks if the calculated crc is equal to the crc in the struct.
        /// </summary>
        /// <returns></returns>
        public bool CheckCrc()
        {
            // The last two bytes of the serialized header are left out of the data passed to
            // CrcOK.
            byte[] buffer = StructConverter.SerializeMessage(this);
            var calculationBuffer = new byte[buffer.Length - 2];
            Array.Copy(buffer, 0, calculationBuffer, 0, calculationBuffer.Length);
            // Now check the crc

            return ZaldabexCRC.CrcOK(calculationBuffer);
        }

        private void AppendCrc()
        {
            byte[] buffer = StructConverter.SerializeMessage(this);
            // Marshal.SizeOf on a uint is 4, so the CRC covers bytes 0 to 23.
            ushort crc = ZaldabexCRC.CalculateCrc(buffer, (buffer.Length - Marshal.SizeOf(Crc))); // go only to the start of the crc -> exclude it from the calculation!
            // make the crc valid
            Crc = crc;
        }

        public uint GetCrc()
        {
            return Crc;
        }

        /// <summary>
        /// This must stay equal to the StructLayout Size of 28.
        /// </summary>
        public static uint GetSize()
        {
            return 28;
        }
    }
}
