using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using log4net;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Copies blittable structs to and from raw bytes in their marshalled layout, which must match
    /// the pump file format.
    /// </summary>
    public class StructConverter
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Methods

        /// <summary>
        /// Reads the struct. Adopted from: http://stackoverflow.com/questions/2149557/generic-read-struct-from-binary-file
        /// </summary>
        /// <param name="fs">The FileStream.</param>
        /// <returns></returns>
        public static T ReadStruct<T>(FileStream fs)
        {
            var buffer = new byte[Marshal.SizeOf(typeof(T))];

            // The number of bytes actually read is ignored. At end of file, the unread tail of the
            // buffer stays zero and still becomes a struct.
            fs.Read(buffer, 0, Marshal.SizeOf(typeof(T)));
            // The buffer is pinned so its address stays fixed while the struct is marshalled from
            // it.
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            var valueTypeInstance = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return valueTypeInstance;
        }

        /// <summary>
        /// Writes the struct. Adopted from: http://stackoverflow.com/questions/2149557/generic-read-struct-from-binary-file
        /// </summary>
        /// <param name="fs">The fs.</param>
        /// <param name="theStruct">The struct to write.</param>
        public static void SaveStruct<T>(FileStream fs, T theStruct)
        {
            var buffer = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            // Passing false skips freeing old contents, which is correct for a fresh zeroed
            // buffer.
            Marshal.StructureToPtr(theStruct, handle.AddrOfPinnedObject(), false);
            handle.Free();
            fs.Write(buffer, 0, Marshal.SizeOf(typeof(T)));
        }

        public static byte[] SerializeMessage<T>(T msg) where T : struct
        {
            int msgSize = Marshal.SizeOf(typeof(T));
            // Allocate buffer to hold the byte array version of the structure
            var data = new byte[msgSize];
            // Allocate pointer to some memory in memory allocated by C#
            IntPtr ptrToMsg = Marshal.AllocHGlobal(msgSize);
            // Put the managed structure object into our unmanaged allocated memory
            Marshal.StructureToPtr(msg, ptrToMsg, true);
            // Move the bytes from our unmanaged memory into our byte array
            Marshal.Copy(ptrToMsg, data, 0, msgSize);
            // Free are unmanaged memory
            Marshal.FreeHGlobal(ptrToMsg);

            return data;
        }

        /// <summary>
        /// Reads single-byte characters from offset position up to end (exclusive), stopping at the
        /// first zero byte. An end beyond the struct size throws IndexOutOfRangeException.
        /// </summary>
        public static string ExtractString<T>(T theStruct, uint position, uint end) where T : struct
        {
            byte[] serializedMessage = StructConverter.SerializeMessage(theStruct);
            var extractedString = new StringBuilder();
            for (uint pos = position; pos < end; pos++)
            {
                if (serializedMessage[pos] == 0)
                {
                    break;
                }
                // Each byte is mapped directly to a char, so only single-byte text such as ASCII
                // decodes correctly.
                char c = (char)serializedMessage[pos];
                extractedString.Append(c);
            }
            return extractedString.ToString();
        }

        public static string GetString(EvntTxt eventTextPart)
        {
            byte[] serializedMessage = StructConverter.SerializeMessage(eventTextPart);
            var extractedString = new StringBuilder();
            // The text starts after the Ticks, Event, ErrorMessage and ErrorCode fields. This
            // assumes those four fields come first, with no padding between them.
            int positionBegin = Marshal.SizeOf(eventTextPart.Ticks);
            positionBegin += Marshal.SizeOf(eventTextPart.Event);
            positionBegin += Marshal.SizeOf(eventTextPart.ErrorMessage);
            positionBegin += Marshal.SizeOf(eventTextPart.ErrorCode);
            for (int pos = positionBegin; pos < serializedMessage.Count(); pos++)
            {
                if (serializedMessage[pos] == 0)
                {
                    break;
                }
                char c = (char)serializedMessage[pos];
                extractedString.Append(c);
            }
            return extractedString.ToString();
        }

        #endregion Methods
    }
}
