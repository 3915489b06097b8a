using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlusRes;

namespace ThopEasyPlus.Help
{
   /// <summary>
   /// Command to display version information.
   /// </summary>
   public class ShowVersionCommand : CommandBase<ShowVersionCommandData>, IShowVersionCommand
   {
      private readonly IShowVersionViewModel showVersionViewModel;
      private readonly IShowDialog showDialog;

      /// <summary>
      /// The same injected view model is shown every time this command runs.
      /// </summary>
      public ShowVersionCommand(ICommandHandler commandHandler, IShowVersionViewModel showVersionViewModel, IShowDialog showDialog)
         : base(commandHandler)
      {
         this.showVersionViewModel = showVersionViewModel;
         this.showDialog = showDialog;
      }

      /// <summary>
      /// Performs show version command.
      /// </summary>
      /// <param name="parameter">Parameter to perform.</param>
      /// <param name="prePerformSuccess">Value whether the pre-perform was successful.</param>
      /// <returns>True if show version command was successful, otherwise false.</returns>
      public override bool Perform(object parameter, bool prePerformSuccess)
      {
         // Initialize return value upon successful pre-perform
         var showDialogBoolean = false;
         // A failed pre-perform skips the dialog entirely and returns false.
         if (prePerformSuccess)
         {
            var result = showDialog.ShowDialogModal(this.showVersionViewModel, HelpRes.ShowVersionDialogTitle);

            // Convert returned nullable boolean to normal boolean return value
            if (result.HasValue)
            {
               // A null dialog result is treated as false.
               showDialogBoolean = result.Value;
            }
         }

         return showDialogBoolean;
      }
   }
}
