namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// CRC-16 CCITT (polynomial 0x1021, start value 0xFFFF) of the log chunks and file headers.
    /// </summary>
    public static class ZaldabexCRC
    {
        private const ushort Polynomial = 0x1021;

        private const ushort StartValue = 0xFFFF;

        /// <summary>
        /// Calculates the CRC of the first length bytes of the buffer.
        /// </summary>
        public static ushort CalculateCrc(byte[] buffer, int length)
        {
            ushort crc = StartValue;
            for (int i = 0; i < length; i++)
            {
                crc ^= (ushort)(buffer[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ Polynomial) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// True when the last two bytes of the buffer, little-endian, are the CRC of the bytes
        /// before them.
        /// </summary>
        public static bool CrcOK(byte[] buffer)
        {
            if (buffer.Length < 2)
            {
                return false;
            }
            int length = buffer.Length - 2;
            var storedCrc = (ushort)(buffer[length] | (buffer[length + 1] << 8));
            return storedCrc == CalculateCrc(buffer, length);
        }
    }
}
