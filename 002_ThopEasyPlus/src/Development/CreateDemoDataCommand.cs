/*
 * Lets the user set demo-data parameters in a modal dialog. Success is the dialog's own result,
 * and only when pre-perform succeeded.
 */
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.Development
{
  public class CreateDemoDataCommand : CommandBase<CreateDemoDataCommandData>, ICreateDemoDataCommand
  {
    private readonly ICreateDemoDataViewModel createDemoDataViewModel;
    private readonly IShowDialog showDialog;

    public CreateDemoDataCommand(ICommandHandler commandHandler, ICreateDemoDataViewModel createDemoDataViewModel, IShowDialog showDialog) : base(commandHandler)
    {
      this.createDemoDataViewModel = createDemoDataViewModel;
      this.showDialog = showDialog;
    }

    public override bool Perform(object parameter, bool prePerformSuccess)
    {
      bool success = false;
      if (prePerformSuccess)
      {
        var dialogResult = showDialog.ShowDialogModal(createDemoDataViewModel, "Define demo data parameters");
        // A null result, from a dialog closed without an answer, counts as failure. True and false
        // pass through as they are.
        if (dialogResult.HasValue)
        {
          success = dialogResult.Value;
        }
      }
      return success;
    }
  }
}
