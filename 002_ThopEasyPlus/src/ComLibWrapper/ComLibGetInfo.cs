using System;
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
    /// <summary>
    /// ComLibGetInfo is the wrapper method for RetrieveInfo.
    /// </summary>
    public sealed class ComLibGetInfo : SafeNativeMethod
    {
        /// <summary>
        /// Gets the information about the pump.
        /// </summary>
        /// <param name="dataBlock">Data block.</param> 
        /// <returns>
        /// A code which indicates the result of the operation. ComLib.ok means, the pump send his info as desired, 
        /// otherwise an Errors description can be found in ComLibErrorCode.cs.
        /// </returns>
        [DllImport("ComLibSingleton.dll", EntryPoint = "GetInfo", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetInfo([In, Out] PumpInfoHeader dataBlock);

        /// <summary>
        /// Initializes a new instance of the <see cref="ComLibGetInfo"/> class.
        /// </summary>
        public ComLibGetInfo()
            : base("ComLibSingleton.dll", "GetInfo")
        {
        }

        /// <summary>
        /// Invokes this  method.
        /// </summary>
        /// <param name="pumpInfoHeader">The data block.</param>
        /// <returns></returns>
        public Int32 Invoke(PumpInfoHeader pumpInfoHeader)
        {
            // Returns -1 without calling the native function when the library or entry point
            // cannot be resolved.
            if (!CanInvoke())
            {
                return (int)ErrorsComLib.CanNotInvokeDLLMethod;
            }

            // The native function fills the caller's header in place.
            return ComLibGetInfo.GetInfo(pumpInfoHeader);
        }
    }
}
