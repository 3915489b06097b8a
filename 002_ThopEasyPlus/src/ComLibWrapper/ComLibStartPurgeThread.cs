/*
 * Wraps the native StartPurgeThread export of ComLibSingleton.dll for one device. The device name
 * is fixed at construction. Invoke first asks the base class whether the method can be called, and
 * returns an error code instead of calling when it cannot.
 */
using System;
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
    public sealed class ComLibStartPurgeThread : SafeNativeMethod
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deviceName">deviceName</param>
        public ComLibStartPurgeThread(string deviceName)
            : base("ComLibSingleton.dll", "StartPurgeThread")
        {
            this.deviceName = deviceName;
        }

        /// <summary>
        /// Invoke
        /// </summary>
        /// <param name="windowHandle">window handle</param>
        /// <returns>if success return 0, otherwise return -1;</returns>
        public int Invoke(IntPtr windowHandle)
        {
            if (!CanInvoke())
            {
                return (int)ErrorsComLib.CanNotInvokeDLLMethod;
            }

            return StartPurgeThread(windowHandle, deviceName);
        }

        /// <summary>
        /// Uses the Cdecl convention with SetLastError, so the error code of a failing native call
        /// can be read afterwards with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("ComLibSingleton.dll", SetLastError = true, EntryPoint = "StartPurgeThread", CallingConvention = CallingConvention.Cdecl)]
        static extern int StartPurgeThread(IntPtr windowHandle, String deviceName);

        private string deviceName;

    }

}
