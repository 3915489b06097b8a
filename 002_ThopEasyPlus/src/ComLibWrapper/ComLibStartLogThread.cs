/*
 * Wraps the native StartLogThread export of ComLibSingleton.dll: the constructor keeps the device
 * name, application name and path, and Invoke passes them, with the caller's window handle, to the
 * native function.
 */
using System;
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
    public sealed class ComLibStartLogThread : SafeNativeMethod 
    {
        [DllImport("ComLibSingleton.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int StartLogThread(IntPtr windowHandle, string deviceName, string appName, string path);

        private string deviceName;
        private string appName;
        private string path;
        public ComLibStartLogThread(string deviceName, string appName, string path)
            : base("ComLibSingleton.dll", "StartLogThread")
        {
            this.deviceName = deviceName;
            this.appName = appName;
            this.path = path;
        }

        public int Invoke(IntPtr windowHandle)
        {
            if (!CanInvoke())
            {
                // If the base-class check fails, the native call is skipped and this enum value is
                // returned as an int.
                return (int)ErrorsComLib.CanNotInvokeDLLMethod;
            }
            return StartLogThread(windowHandle, deviceName, appName, path);
        }
    }
}
