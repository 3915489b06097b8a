/*
 * Exposes the native Initialize entry of ComLibSingleton.dll through Invoke. Invoke returns the
 * library's Int32 result, or the CanNotInvokeDLLMethod error code when the base class reports that
 * the entry cannot be called.
 */
using System;
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
    public sealed class ComLibInitialize : SafeNativeMethod
    {
        public ComLibInitialize() : base("ComLibSingleton.dll", "Initialize")
        {
        }

        [DllImport("ComLibSingleton.dll", EntryPoint = "Initialize", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 Initialize();

        public Int32 Invoke()
        {
            if (!CanInvoke())
            {
                return (int)ErrorsComLib.CanNotInvokeDLLMethod;
            }

            return Initialize();
        }
    }
}
