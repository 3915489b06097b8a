/*
 * Wraps the native GetTherapyData export so callers reach it only through Invoke. Invoke first
 * asks the SafeNativeMethod base, which is built with the DLL name and entry point, whether the
 * call may be made.
 */
using System.Runtime.InteropServices;
using System.Text;
using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.BinaryFileHandlerWrapper
{
    /// <summary>
    /// Wrapper Class for managing native BinaryFileHandler.cpp
    /// </summary>
    public sealed class BinFileGetTherapyData : SafeNativeMethod
    {
        /// <summary>
        /// Strings cross as ANSI buffers that the native side fills, so each StringBuilder needs
        /// enough Capacity before the call. male and numberOfLogEntries are both read and written
        /// through ref.
        /// </summary>
        [DllImport("BinaryFileHandler.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        static private extern int GetTherapyData([MarshalAs(UnmanagedType.LPStr)] StringBuilder time, ref int male, [MarshalAs(UnmanagedType.LPStr)] StringBuilder info, [MarshalAs(UnmanagedType.LPStr)] StringBuilder surname, [MarshalAs(UnmanagedType.LPStr)] StringBuilder forename, [MarshalAs(UnmanagedType.LPStr)] StringBuilder birthday, [MarshalAs(UnmanagedType.LPStr)] StringBuilder serialNbr, [MarshalAs(UnmanagedType.LPStr)] StringBuilder therapyNbr, ref int numberOfLogEntries);

        public BinFileGetTherapyData() : base("BinaryFileHandler.dll", "GetTherapyData")
        {
        }

        public int Invoke( StringBuilder time, ref int male, StringBuilder info, StringBuilder surname,
            StringBuilder forename, StringBuilder birthday, StringBuilder serialNbr, StringBuilder therapyNbr,
            ref int numberOfLogEntries)
        {
            // When CanInvoke is false this returns -1 without touching any argument; otherwise the
            // native return value passes straight through.
            return CanInvoke() ? GetTherapyData(time, ref male, info, surname, forename, birthday, serialNbr, therapyNbr, ref numberOfLogEntries) : -1;
        }
    }
}
