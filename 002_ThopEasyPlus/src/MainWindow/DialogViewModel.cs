/*
 * View model for a generic dialog shell that hosts a content view model and forwards the OK,
 * Cancel and Loaded commands to it. Assigning DialogContent gives the content a back reference to
 * this shell. Each button sets DialogResult before calling the content's matching handler, so the
 * result is already set when the content responds.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.MainWindow
{
    public class DialogViewModel : ViewModelBase, IDialogViewModel
    {
        bool? dialogResult;
        IDialogContentViewModelBase dialogContent;

        /// <summary>
        ///   Initializes a new instance of the <see cref = "DialogViewModel" /> class.
        /// </summary>
        public DialogViewModel()
        {
            OkCommand = new RelayCommand(OnOkCommand);
            CancelCommand = new RelayCommand(OnCancelCommand);
            DialogLoadedCommand = new RelayCommand(OnDialogLoaded);
        }

        #region IDialogViewModel Members

        public bool? DialogResult
        {
            get
            {
                return dialogResult;
            }
            set
            {
                dialogResult = value;
                RaisePropertyChanged(()=>DialogResult);
            }
        }

        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand DialogLoadedCommand { get; private set; }

        /// <summary>
        /// Assign this before any command runs, because the command handlers call into the content
        /// without a null check and the setter itself dereferences the new value. Setting it raises
        /// no PropertyChanged.
        /// </summary>
        public IDialogContentViewModelBase DialogContent
        {
            get
            {
                return dialogContent;
            }
            set
            {
                dialogContent = value;
                InitDialogContent(value);
            }
        }

        void InitDialogContent(IDialogContentViewModelBase value)
        {
            value.DialogViewModel = this;
        }

        #endregion

        void OnOkCommand()
        {
            // DialogResult is set and its change notification raised before OnDialogOk is called;
            // Cancel follows the same order with false.
            DialogResult = true;
            dialogContent.OnDialogOk();
        }

        void OnCancelCommand()
        {
            DialogResult = false;
            dialogContent.OnDialogCancel();
        }

        void OnDialogLoaded()
        {
            dialogContent.DialogLoaded();
        }
    }
}
