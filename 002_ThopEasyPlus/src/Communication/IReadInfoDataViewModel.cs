/*
 * Contract for a dialog view model that holds pump information and can be disposed and cloned.
 */
using System;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.Communication
{
    // View model for information gathered with "ReadInfo" button
    public interface IReadInfoDataViewModel : IDialogContentViewModelBase, IDisposable, ICloneable
    {
        /// <summary>
        /// Every value here is a string, so callers format any numbers before assigning them.
        /// </summary>
        string SerialNumber { get; set; }
        string Duration { get; set; }
        string FirmwareVersion { get; set; }
        string HardwareVersion { get; set; }
        string OffsetPressure { get; set; }
        string Language { get; set; }
    }
}
