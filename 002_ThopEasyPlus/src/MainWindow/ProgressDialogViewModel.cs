/*
 * View model for a progress dialog. The caller sets MaxValue and passes absolute progress values,
 * which are turned into a whole-number percentage for binding. Property change notifications fire
 * only when a value actually changes. OnDialogOk closes the dialog through the attached
 * DialogViewModel, and OnDialogCancel reports a user cancel through UserCancelled.
 */
using System;
using GalaSoft.MvvmLight;
using Meltenex.Infrastructure.WpfHelpers;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.MainWindow
{
    public class ProgressDialogViewModel : ViewModelBaseDisposable, IProgressDialogViewModel
    {
        private string progressMessage;
        private int relativeProgressValue;

        public event EventHandler UserCancelled;

        public uint MinValue { get; set; }

        public uint MaxValue { get; set; }

        public string ProgressMessage
        {
            get
            {
                return this.progressMessage;
            }

            set
            {
                if (value != this.progressMessage)
                {
                    this.progressMessage = value;
                    this.RaisePropertyChanged(() => this.ProgressMessage);
                }
            }
        }

        public int RelativeProgressValue
        {
            get
            {
                return this.relativeProgressValue;
            }

            private set
            {
                if (value != this.relativeProgressValue)
                {
                    this.relativeProgressValue = value;
                    this.RaisePropertyChanged(() => this.RelativeProgressValue);
                }
            }
        }

        public void UpdateProgressValue(uint absoluteValue)
        {
            if (this.MaxValue > 0)
            {
                // Integer division truncates: 37 of 200 gives 3700 / 200 = 18. The product is
                // computed in uint, so absolute values up to 42,949,672 are exact, and a value
                // above MaxValue gives more than 100.
                this.RelativeProgressValue = (int)((absoluteValue * 100) / this.MaxValue);
            }
            else
            {
                // A zero maximum shows 0 instead of dividing by zero.
                this.RelativeProgressValue = 0;
            }
        }

        public void OnDialogOk()
        {
            // DialogViewModel must be set before this is called, otherwise it throws a
            // NullReferenceException.
            this.DialogViewModel.DialogResult = true;
        }

        public void OnDialogCancel()
        {
            if (this.UserCancelled != null)
            {
                this.UserCancelled(this, new EventArgs());
            }
        }

        public void DialogLoaded()
        {
            // Each time the dialog loads, the percentage starts again at 0.
            this.RelativeProgressValue = 0;
        }

        public object Clone()
        {
            // Returns a fresh instance; no message, limits or event handlers are copied.
            return new ProgressDialogViewModel();
        }

        #region IDialogContentViewModelBase
        void IDialogContentViewModelBase.DumpErrorContentsToConsole()
        {
            this.DumpErrorContentsToConsole();
        }

        bool IDialogContentViewModelBase.IsDisposed
        {
            get
            {
                return this.IsDisposed;
            }
        }

        public IDialogViewModel DialogViewModel { get; set; }
        #endregion
    }
}
