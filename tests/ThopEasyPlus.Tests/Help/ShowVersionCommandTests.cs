/*
 * ShowVersionCommand is run with a dialog view that records the view model it receives and answers
 * OK. The test then checks that the command succeeded and passed its own view model to the modal
 * dialog. ApplicationVersion must read as the version label, a colon and a space, then the version
 * of the assembly that holds ShowVersionViewModel.
 */
using System;
using CommonServiceLocator;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.Help;
using ThopEasyPlusRes;
using Unity;
using Xunit;

namespace ThopEasyPlus.Tests.Help
{
    /// <summary>
    /// The service locator provider is set process-wide, so this class shares the collection that
    /// keeps such tests from running in parallel.
    /// </summary>
    [Collection(ApplicationStateCollection.Name)]
    public class ShowVersionCommandTests
    {
        /// <summary>
        /// Answers as the dialog view does when OK is pressed; the program's ShowDialog names WPF's
        /// ResizeMode, which Mono cannot load.
        /// </summary>
        private class DialogView : IShowDialog
        {
            /// <summary>
            /// A public field so the test can check which view model reached the dialog.
            /// </summary>
            public IDialogContentViewModelBase Shown;

            public bool? ShowDialogModal(IDialogContentViewModelBase viewModel, string dialogTitle)
            {
                this.Shown = viewModel;
                return true;
            }

            /// <summary>
            /// The other display modes throw, so the test fails if the command opens the dialog any
            /// way but modally.
            /// </summary>
            public bool? ShowDialogModeless(IDialogContentViewModelBase viewModel, string dialogTitle) => throw new NotSupportedException();
            public bool? ShowDialogModalFixed(IDialogContentViewModelBase viewModel, string dialogTitle) => throw new NotSupportedException();
            public bool? Show(IDialogContentViewModelBase viewModel, string dialogTitle, DialogSettings dialogSettings) => throw new NotSupportedException();
        }

        [Fact]
        public void TheVersionDialogShowsTheApplicationVersion()
        {
            var commandHandler = new CommandHandler();
            var container = new UnityContainer();
            // The same handler goes to the command and to the locator, so any lookup of
            // ICommandHandler gets this instance.
            container.RegisterInstance<ICommandHandler>(commandHandler);
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));
            var viewModel = new ShowVersionViewModel(null);
            var dialogView = new DialogView();
            var command = new ShowVersionCommand(commandHandler, viewModel, dialogView);

            command.Execute(null);

            Assert.True(command.CommandData.ExecuteSuccess);
            Assert.Same(viewModel, dialogView.Shown);
            Assert.Equal(HelpRes.ApplicationVersionLabel + ": " + typeof(ShowVersionViewModel).Assembly.GetName().Version,
                         viewModel.ApplicationVersion);
        }
    }
}
