/*
 * Wraps the native SetLoggerPath export. Invoke returns CanNotInvokeDLLMethod when CanInvoke
 * fails; otherwise it returns the library's result, which callers treat as failure when non-zero.
 */
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
  public sealed class ComLibSetLoggerPath : SafeNativeMethod
  {
    [DllImport("ComLibSingleton.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetLoggerPath", SetLastError = true)]
    static extern int SetLoggerPath(string loggerPath);

    public ComLibSetLoggerPath() : base("ComLibSingleton.dll", "SetLoggerPath")
    {
    }

    public int Invoke(string loggerPath)
    {
      if (!CanInvoke())
      {
        return (int)ErrorsComLib.CanNotInvokeDLLMethod;
      }

      return SetLoggerPath(loggerPath);
    }
  }
}
