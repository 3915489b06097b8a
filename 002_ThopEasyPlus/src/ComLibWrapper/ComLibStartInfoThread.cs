using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
    /// <summary>
    /// Represents the native StartInfoThread function: Subscribes to the informationPush event of the CLComLib.
    /// All informationPush events will be passed to the entry in the internal callback function list. The 
    /// subscription will be performed in a separate thread.
    /// </summary>
    public sealed class ComLibStartInfoThread : SafeNativeMethod
    {
        /// <summary>
        /// The declared calling convention must match the native export. SetLastError keeps the
        /// Win32 error code readable after the call.
        /// </summary>
        [DllImport("ComLibSingleton.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
        private static extern int StartInfoThread(System.IntPtr windowHandle, string device);

        /// <summary>
        /// This is fixed at construction and passed to the native function on every Invoke.
        /// </summary>
        private string deviceName;

        public ComLibStartInfoThread(string deviceName)
            : base("ComLibSingleton.dll", "StartInfoThread")
        {
            this.deviceName = deviceName;
        }

        /// <summary>
        /// Executes the native StartInfoThread function: Subscribes to the informationPush event of the CLComLib.
        /// All informationPush events will be passed to the entry in the internal callback function list. The 
        /// subscription will be performed in a separate thread.
        /// </summary>
        public int Invoke(System.IntPtr windowHandle)
        {
            // A return of -1 means the native function was never called, so callers must treat it
            // as not started.
            if (!this.CanInvoke()) return (int)ErrorsComLib.CanNotInvokeDLLMethod; // ComLib dll file not found

            return StartInfoThread(windowHandle, deviceName);
        }
    }
}
