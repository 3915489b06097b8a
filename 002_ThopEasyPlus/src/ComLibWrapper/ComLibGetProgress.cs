/*
 * Wraps the native GetProgress export of ComLibSingleton.dll. Invoke returns CanNotInvokeDLLMethod
 * as an int when the base class's CanInvoke check fails; otherwise the library fills both counters
 * by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
  public sealed class ComLibGetProgress : SafeNativeMethod
  {
    [DllImport("ComLibSingleton.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetProgress", SetLastError = true)]
    static extern int GetProgress(ref UInt32 current, ref UInt32 total);

    public ComLibGetProgress() : base("ComLibSingleton.dll", "GetProgress") { }

    public int Invoke(ref UInt32 current, ref UInt32 total)
    {
      if (!CanInvoke())
      {
        return (int)ErrorsComLib.CanNotInvokeDLLMethod;
      }

      // The native return code is passed through unchanged.
      return GetProgress(ref current, ref total);
    }
  }
}
