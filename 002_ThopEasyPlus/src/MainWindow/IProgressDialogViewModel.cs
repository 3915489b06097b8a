/*
 * Progress dialog view model: callers set a minimum, a maximum and a message, push absolute
 * values, read a derived relative value, and can observe user cancellation.
 */
using System;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.MainWindow
{
    public interface IProgressDialogViewModel : IDialogContentViewModelBase, IDisposable, ICloneable
    {
        uint MinValue { get; set; }
        uint MaxValue { get; set; }
        string ProgressMessage { get; set; }
        int RelativeProgressValue { get; }
        event EventHandler UserCancelled;
        void UpdateProgressValue(uint absoluteValue);
    }
}
