/*
 * Shows the lowest and highest flow values of the loaded data together with their dates. It
 * registers with the command handler for open, new, main-window-loaded and demo-data commands.
 * Opening or creating a document first clears the four fields. After a successful open or load,
 * and after any demo-data creation, it reads the flow table again.
 */
using System.Linq;
using GalaSoft.MvvmLight;
using Meltenex.Infrastructure.Commanding;
using CommonServiceLocator;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.Development;
using ThopEasyPlus.MainWindow;

namespace ThopEasyPlus.TherapyView
{
  public class FlowViewModel : 
    ViewModelBase, 
    ICommandPrePerformRegistrar<OpenDocumentCommandData>, 
    ICommandPostPerformRegistrar<OpenDocumentCommandData>,
    ICommandPerformRegistrar<NewDocumentCommandData>,
    ICommandPostPerformRegistrar<MainWindowLoadedCommandData>,
    ICommandPostPerformRegistrar<CreateDemoDataCommandData>
  {
    private readonly IDataContext dataContext;

    private string flowMax;
    private string flowMin;
    private string flowMaxDate;
    private string flowMinDate;

    public FlowViewModel()
    {
      // In design mode nothing is registered and dataContext stays null, so none of the handlers
      // below can read data.
      if (!IsInDesignMode)
      {
        ServiceLocator.Current.GetInstance<ICommandHandler>().AddRegistrar(this);
        dataContext = ServiceLocator.Current.GetInstance<IDataContext>();
      }
    }


    public string FlowMax
    {
      get { return flowMax; }
      set
      {
        flowMax = value;
        RaisePropertyChanged(() => FlowMax);
      }
    }

    public string FlowMin
    {
      get { return flowMin; }
      set
      {
        flowMin = value;
        RaisePropertyChanged(() => FlowMin);
      }
    }

    public string FlowMaxDate
    {
      get { return flowMaxDate; }
      set
      {
        flowMaxDate = value;
        RaisePropertyChanged(() => FlowMaxDate);
      }
    }

    public string FlowMinDate
    {
      get { return flowMinDate; }
      set
      {
        flowMinDate = value;
        RaisePropertyChanged(() => FlowMinDate);
      }
    }

    public void OnPostPerform(OpenDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
    {
      if (!commandPerformSuccess)
      {
        ResetData();
      }
      else
      {
        ExtractFlowData();
      }
    }

    /// <summary>
    /// After loading, the data is read only when the context holds data. With no data, the fields
    /// keep whatever they already hold.
    /// </summary>
    public void OnPostPerform(MainWindowLoadedCommandData commandData, object commandParameter, bool commandPerformSuccess)
    {
      if (!commandPerformSuccess)
      {
        ResetData();
      }
      else
      {
        if (!dataContext.IsEmpty)
        {
          ExtractFlowData();
        }
      }
    }

    /// <summary>
    /// Runs whatever the outcome of the demo-data command, since the success flag is not checked.
    /// </summary>
    public void OnPostPerform(CreateDemoDataCommandData commandData, object commandParameter, bool commandPerformSuccess)
    {
      ExtractFlowData();
    }

    public bool OnPrePerform(OpenDocumentCommandData commandData, object commandParameter, bool commandPrePerformSuccess)
    {
      // Clearing before the open means a successful open with no flow entries leaves the fields
      // empty instead of showing the previous document's values.
      ResetData();
      // Returns the incoming flag unchanged, so this registrar never blocks the open.
      return commandPrePerformSuccess;
    }

    public bool OnPerform(NewDocumentCommandData commandData, object commandParameter, bool commandPerformSuccess)
    {
      ResetData();
      return commandPerformSuccess;
    }

    private void ResetData()
    {
      FlowMax = string.Empty;
      FlowMaxDate = string.Empty;
      FlowMin = string.Empty;
      FlowMinDate = string.Empty;
    }

    private void ExtractFlowData()
    {
      // Sorting is stable, so among equal values the first entry in table order wins. An empty
      // table gives null, and the fields are left untouched.
      var flowDataMinEntry = dataContext.FlowTable.FlowData.OrderBy(x => x.FlowData).FirstOrDefault();
      if (null != flowDataMinEntry)
      {
        // For flows 3.2, 7.86 and 1.04, FlowMin becomes "1.0" and FlowMax becomes "7.9". Dates use
        // the current culture's short date format.
        FlowMin = flowDataMinEntry.FlowData.ToString("0.0");
        FlowMinDate = flowDataMinEntry.TimeStamp.ToShortDateString();
      }

      var flowDataMaxEntry = dataContext.FlowTable.FlowData.OrderByDescending(x => x.FlowData).FirstOrDefault();
      if (null != flowDataMaxEntry)
      {
        FlowMax = flowDataMaxEntry.FlowData.ToString("0.0");
        FlowMaxDate = flowDataMaxEntry.TimeStamp.ToShortDateString();
      }

    }
  }
}
