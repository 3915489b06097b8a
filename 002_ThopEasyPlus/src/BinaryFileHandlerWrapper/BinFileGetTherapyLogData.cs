using System.Runtime.InteropServices;
using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.BinaryFileHandlerWrapper
{
    /// <summary>
    /// Wraps the GetTherapyLogData export: one log entry of the loaded legacy file by index.
    /// </summary>
    public sealed class BinFileGetTherapyLogData : SafeNativeMethod
    {
        [DllImport("BinaryFileHandler.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTherapyLogData(int index, ref uint simulation, ref double timestamp, ref float flowAverage, ref float negativePressure, ref float negativePressureSet);

        public BinFileGetTherapyLogData()
            : base("BinaryFileHandler.dll", "GetTherapyLogData")
        {
        }

        /// <summary>
        /// Returns -1 without calling the native function when the export cannot be called.
        /// </summary>
        public int Invoke(int index, ref uint simulation, ref double timestamp, ref float flowAverage, ref float negativePressure, ref float negativePressureSet)
        {
            if (!CanInvoke())
            {
                return -1;
            }
            return GetTherapyLogData(index, ref simulation, ref timestamp, ref flowAverage, ref negativePressure, ref negativePressureSet);
        }
    }
}
