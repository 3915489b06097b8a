/*
 * Wraps the CancelCom export of ComLibSingleton.dll. Invoke first asks the base class CanInvoke;
 * when that fails, it returns the CanNotInvokeDLLMethod error code without calling into the DLL,
 * and otherwise returns CancelCom's own result.
 */
using System.Runtime.InteropServices;

namespace ThopEasyPlus.ComLibWrapper
{
  public sealed class ComLibCancelCommunication : SafeNativeMethod
  {
    public ComLibCancelCommunication()
      : base("ComLibSingleton.dll", "CancelCom")
    {

    }

    [DllImport("ComLibSingleton.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "CancelCom", SetLastError = true)]
    private static extern int CancelCom();

    public int Invoke()
    {
      if (!CanInvoke())
      {
        return (int)ErrorsComLib.CanNotInvokeDLLMethod;
      }
      return CancelCom();
    }
  }
}
