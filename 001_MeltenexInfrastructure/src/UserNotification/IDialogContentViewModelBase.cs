/*
 * Declares a disposable, cloneable view model for dialog content, linked to its dialog view model,
 * reporting validation errors and reacting to OK, Cancel and the dialog loading.
 */
namespace Meltenex.Infrastructure.UserNotification
{
    using System;

    public interface IDialogContentViewModelBase : IDisposable, ICloneable
    {
        IDialogViewModel DialogViewModel { get; set; }

        bool IsDisposed { get; }

        bool HasErrors { get; }

        string Error { get; }

        void OnDialogOk();

        void OnDialogCancel();

        void DumpErrorContentsToConsole();

        void DialogLoaded();
    }
}
