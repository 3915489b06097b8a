using System;
using Meltenex.Infrastructure.Commanding;
using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.MainWindow
{
  /// <summary>
  /// Carries a native message and its parameters to the command registrars that react to it.
  /// </summary>
  public class WindowMessageReceivedCommandData : ICommandData
  {
    public bool CanExecuteSuccess { get; set; }

    public bool ExecuteSuccess { get; set; }

    public ComLibMessages ComLibMessage { get; set; }

    public UInt32 WParam { get; set; }
    public Int32 LParam { get; set; }
  }
}
