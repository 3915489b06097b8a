/*
 * Exit command whose only own step is PostPerform. When the perform step reports success, it logs
 * and closes the application's main window; on failure, the window stays open.
 */
using System.Reflection;
using System.Windows;
using Meltenex.Infrastructure.Commanding;
using Meltenex.Infrastructure.InteractionRequest;
using ThopEasyPlus.DataModel;
using ThopEasyPlusRes;

namespace ThopEasyPlus.MainWindow
{
    public class MainWindowExitCommand : CommandBase<MainWindowExitCommandData>, IMainWindowExitCommand
    {
       
        public MainWindowExitCommand(ICommandHandler commandHandler)
            : base(commandHandler)
        {
   
        }
        public override void PostPerform(object parameter, bool performSuccess)
        {
            if (performSuccess)
            {
                Log.DebugFormat("{0}: The application will be closed.", MethodBase.GetCurrentMethod().DeclaringType);
                // Closing the main window ends its ShowDialog call in App.OnStartup.
                System.Windows.Application.Current.MainWindow.Close();
            }
        }
    }
}
