/*
 * Wraps the LoadThpFile export of BinaryFileHandler.dll: the DLL and entry names go to the
 * SafeNativeMethod base, and Invoke calls the export.
 */
using System.Runtime.InteropServices;
using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.BinaryFileHandlerWrapper
{
    public sealed class BinFileLoadThpFile : SafeNativeMethod
    {
        [DllImport("BinaryFileHandler.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int LoadThpFile(string filePath);

        public BinFileLoadThpFile()
            : base("BinaryFileHandler.dll", "LoadThpFile")
        {
        }

        public int Invoke(string filePath)
        {
            if(!CanInvoke())
            {
                // Returns -1 without calling the export when the base CanInvoke check fails.
                return -1;
            }
            return LoadThpFile(filePath);
        }
    }
}
