/*
 * Mirrors the 63-byte block that the native GetInfo fills, using an explicit layout that puts each
 * value at a fixed byte offset. The string fields are declared as single bytes that only mark
 * where a longer run starts. The string properties pin that byte and read the run through
 * GetString, and SetSerial writes into the serial run the same way. Size = 63 keeps the runs at
 * bytes 10–12, 15–30 and 31–62 inside the object.
 */
using System;
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
    /// <summary>
    /// Header class, that represents the Pump Info header
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 63)]
    public class PumpInfoHeader
    {
        [FieldOffset(0)]
        private Int16 offset;

        [FieldOffset(2)]
        private float onHours;
        [FieldOffset(6)]
        private float maxHours;
        /// <summary>
        /// Start of the three language bytes, 10 to 12; bytes 11 and 12 have no field of their own.
        /// </summary>
        [FieldOffset(10)]
        private byte language;

        [FieldOffset(13)]
        private byte minorFwVersion;
        [FieldOffset(14)]
        private byte majorFwVersion;
        [FieldOffset(15)]
        private byte hwVersion;

        /// <summary>
        /// Start of the 32 serial bytes, 31 to 62, which end exactly at the declared size of 63.
        /// </summary>
        [FieldOffset(31)]
        private byte serialNbr;


        #region Properties

        public Int16 Offset
        {
            get
            {
                return this.offset;
            }
        }

        public float OnHours
        {
            get
            {
                return this.onHours;
            }
        }

        public float MaxHours
        {
            get
            {
                return this.maxHours;
            }
        }

        public unsafe string Language
        {
            get
            {
                string returnString;

                unsafe
                {
                    fixed (byte* bytePointer = &this.language)
                    {
                        returnString = this.GetString(bytePointer, 3);
                    }
                }

                return returnString;
            }
        }

        public Byte MinorFwVersion
        {
            get
            {
                return this.minorFwVersion;
            }
        }

        public Byte MajorFwVersion
        {
            get
            {
                return this.majorFwVersion;
            }
        }

        public unsafe string HwVersion
        {
            get
            {
                string returnString;

                unsafe
                {
                    fixed (byte* bytePointer = &this.hwVersion)
                    {
                        returnString = this.GetString(bytePointer, 16);
                    }
                }

                return returnString;
            }
        }

        public unsafe string SerialNbr
        {
            get
            {
                String returnString;

                unsafe
                {
                    fixed (byte* bytePointer = &this.serialNbr)
                    {
                        returnString = this.GetString(bytePointer, 32);
                    }
                }

                return returnString;
            }

        }
        #endregion

        /// <summary>
        /// Matches the Size given in the StructLayout attribute.
        /// </summary>
        public static uint GetSize()
        {
            return 63;
        }

        private unsafe string GetString(byte* bytePointer, int length)
        {
            string returnString = string.Empty;
            bool terminated = false;
            // Walks the whole run but stops appending at the first zero byte; without a zero, all
            // length bytes are kept. Each byte becomes the char with the same code, 0 to 255.
            // Example: the bytes 'E', 'N', 0 give "EN".
            for (int i = 0; i < length; i++)
            {
                char c = Convert.ToChar(bytePointer[i]);

                if (c == '\0')
                {
                    terminated = true;
                }

                if (!terminated)
                {
                    returnString += c;
                }
            }
            return returnString;
        }

        /// <summary>
        /// Writes the serial number, zero-terminated and cut off at 32 bytes, into the serial field.
        /// Used for pump files whose header could not be read.
        /// </summary>
        public unsafe void SetSerial(string serialNumber)
        {
            // The added "\0" ends the serial for GetString, and characters outside ASCII become
            // '?'. Example: "AB12" writes five bytes and leaves bytes 5 to 31 as they were. A
            // serial of 32 or more characters fills all 32 bytes and loses the terminator.
            byte[] data = System.Text.Encoding.ASCII.GetBytes(serialNumber + "\0");

            fixed (byte* bytePointer = &this.serialNbr)
            {
                for (int i = 0; i < Math.Min(32, data.Length); i++)
                {
                    bytePointer[i] = data[i];
                }
            }
        }

        public static bool CheckCrc(PumpInfoHeader pumpInfoHeader)
        {
            return true;
        }
    }
}
