/*
 * Wraps the InitializeLogger export of ComLibSingleton.dll: the DLL and entry names go to the
 * SafeNativeMethod base, and Invoke calls the export.
 */
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
    public sealed class ComLibInitializeLogger : SafeNativeMethod
    {
        [DllImport("ComLibSingleton.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int InitializeLogger(string configFile);

        public ComLibInitializeLogger()
            : base("ComLibSingleton.dll", "InitializeLogger")
        {
        }

        public int Invoke(string configFile)
        {
            if (!CanInvoke())
            {
                // Returns the ErrorsComLib CanNotInvokeDLLMethod code, not calling the export,
                // when the base CanInvoke check fails.
                return (int)ErrorsComLib.CanNotInvokeDLLMethod;
            }
            return InitializeLogger(configFile);
        }
    }
}
