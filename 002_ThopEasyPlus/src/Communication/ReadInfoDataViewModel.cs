/*
 * Holds pump information for a dialog as display strings: serial number, duration, firmware and
 * hardware version, pressure offset and language. Each setter stores the value and raises
 * PropertyChanged so that bound views refresh. The class formats nothing itself, so callers must
 * set text that is already formatted.
 */
using System;
using System.Windows;
using Meltenex.Infrastructure.WpfHelpers;
using CommonServiceLocator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.Properties;

namespace ThopEasyPlus.Communication
{
    public class ReadInfoDataViewModel : DialogViewModelBase, IReadInfoDataViewModel
    {
        private String serialNumber;
        public String SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                // The notification is raised on every set, even when the new value equals the old
                // one; the other properties behave the same way.
                serialNumber = value;
                RaisePropertyChanged(() => this.SerialNumber);
            }
        }

        private String duration;

        public String Duration 
        { 
            get 
            {
                return duration;
            }
            set 
            {
                duration = value; 
                RaisePropertyChanged(() => this.Duration); 
            }
        }

        private string firmwareVersion;

        public string FirmwareVersion
        {
            get
            {
                return firmwareVersion;
            }
            set
            {
                firmwareVersion = value;
                RaisePropertyChanged(() => this.FirmwareVersion);
            }
        }

        private string hardwareVersion;

        public string HardwareVersion
        {
            get
            {
                return hardwareVersion;
            }
            set
            {
                hardwareVersion = value;
                RaisePropertyChanged(() => this.HardwareVersion);
            }
        }

        private string offsetPressure;

        public string OffsetPressure
        {
            get
            {
                return offsetPressure;
            }
            set
            {
                offsetPressure = value;
                RaisePropertyChanged(() => this.OffsetPressure);
            }
        }

        private string language;

        public string Language
        {
            get
            {
                return language;
            }
            set
            {
                language = value;
                RaisePropertyChanged(() => this.Language);
            }
        }

        /// <summary>
        /// Not read or written anywhere in this class.
        /// </summary>
        public IDialogViewModel DialogViewModel { get; set; }

        public void DialogLoaded()
        {
        }

        public override void OnDialogOk()
        {
        }

        public Object Clone()
        {
            // Returns whatever the service locator resolves for IReadInfoDataViewModel instead of
            // copying this instance, so none of the current values carry over. Whether that is a
            // new object depends on how the interface is registered.
            return ServiceLocator.Current.GetInstance<IReadInfoDataViewModel>();
        }
    }
}
