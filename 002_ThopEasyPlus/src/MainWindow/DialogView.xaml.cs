using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Meltenex.Infrastructure.UserNotification;

namespace ThopEasyPlus.MainWindow
{
  // Interaction logic for DialogView.xaml
  public partial class DialogView
  {
    public static readonly DependencyProperty DialogContextProperty = 
      DependencyProperty.Register("DialogContext", 
      typeof(IDialogContentViewModelBase), 
      typeof(DialogView), new PropertyMetadata(null));

    /// <summary>
    /// The setter runs only when this property is assigned from code. Bindings and styles call
    /// SetValue directly, so they do not forward the value to the DialogViewModel.
    /// </summary>
    public IDialogContentViewModelBase DialogContext
    {
      get { return (IDialogContentViewModelBase) GetValue(DialogContextProperty); }
      set
      {
        SetValue(DialogContextProperty, value);
        // The view model gets the content only if DataContext is already set when this property is
        // assigned.
        var dialogViewModel = DataContext as DialogViewModel;
        if (null != dialogViewModel)
        {
          dialogViewModel.DialogContent = value;
        }
      }
    }
    
    /// <summary>
    /// Setting this only to false never shows a button again once it has been collapsed.
    /// </summary>
    public bool HideCancelButton
    {
      set
      {
        if(value)
        {
          CancelButton.Visibility = Visibility.Collapsed;
        }
      }
    }

    public bool HideOkButton
    {
      set
      {
        if(value)
        {
          OkButton.Visibility = Visibility.Collapsed;
        }
      }
    }

    public DialogView()
    {
      InitializeComponent();
      // While this window is open, its DataContext is disposed when the dispatcher shuts down;
      // closing the window drops both subscriptions, so the closed window is not kept alive.
      Dispatcher.ShutdownStarted += OnDispatcherOnShutdownStarted;
      PreviewKeyDown += OnPreviewKeyDown;
      var dialogViewModel = (DialogViewModel)DataContext;
      dialogViewModel.PropertyChanged += OnDialogViewModelPropertyChanged;
      Closed += (sender, args) =>
      {
        dialogViewModel.PropertyChanged -= OnDialogViewModelPropertyChanged;
        Dispatcher.ShutdownStarted -= OnDispatcherOnShutdownStarted;
      };
    }

    /// <summary>
    /// Closes the window once the view model has a result.
    /// </summary>
    private void OnDialogViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var dialogResult = ((DialogViewModel)sender).DialogResult;
      if (e.PropertyName != "DialogResult" || dialogResult == null)
      {
        return;
      }

      try
      {
        // Only a window shown with ShowDialog takes a result: it closes, and ShowDialog returns it.
        DialogResult = dialogResult;
      }
      catch (InvalidOperationException)
      {
        // A modeless dialog, such as the progress dialog, closes only on a true result.
        if (dialogResult == true)
        {
          Close();
        }
      }
    }

    private void OnDispatcherOnShutdownStarted(object sender, EventArgs eventArgs)
    {
      var disposable = DataContext as IDisposable;
      if (disposable != null)
      {
        disposable.Dispose();
      }
    }

    // If user presses ESC key -> close window
    // this typically corresponds to cancel
    private void OnPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
    {
      if (keyEventArgs.Key == Key.Escape)
      {
        Close();
      }
    }
  }
}
