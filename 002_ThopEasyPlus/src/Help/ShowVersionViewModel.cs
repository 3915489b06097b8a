using System;
using System.Diagnostics;
using Meltenex.Infrastructure.UserNotification;
using Meltenex.Infrastructure.WpfHelpers;
using GalaSoft.MvvmLight.Command;
using Meltenex.Infrastructure.Commanding;
using CommonServiceLocator;
using System.Windows;

namespace ThopEasyPlus.Help
{
   /// <summary>
   /// View model corresponding to ShowVersion dialog presented to the user.
   /// </summary>
   /// <remarks>Implements ShowVersion command.</remarks>
   public class ShowVersionViewModel : DialogViewModelBase, IShowVersionViewModel
   {
      /// <summary>
      /// Instance of user notification.
      /// </summary>
      private readonly IUserNotification userNotification;

      /// <summary>
      /// Application version.
      /// </summary>
      private string applicationVersion;

      /// <summary>
      /// Platform version.
      /// </summary>
      private string softwarePlatform;

      /// <summary>
      /// Platform language.
      /// </summary>
      private string language;

      /// <summary>
      /// Creates the view model and registers it with the command handler.
      /// </summary>
      /// <param name="userNotification">Instance used to notify the user.</param>
      public ShowVersionViewModel(IUserNotification userNotification)
      {
         // Failures to open the homepage or the mail client reach the user only through this
         // notifier.
         this.userNotification = userNotification;

         // Register command data with the command handler
         ServiceLocator.Current.GetInstance<ICommandHandler>().AddRegistrar(this);

         // Create basic commands
         this.LoadHomepageCommand = new RelayCommand(OnLoadHomepageCommand);
         // No CanExecute predicate is given, so both commands can always execute.
         this.SendEmailCommand = new RelayCommand(OnSendEmailCommand);
      }

      /// <summary>
      /// Command to load the homepage.
      /// </summary>
      public RelayCommand LoadHomepageCommand { get; private set; }

      /// <summary>
      /// Command to send an email.
      /// </summary>
      public RelayCommand SendEmailCommand { get; private set; }

      /// <summary>
      /// Gets the version of the application.
      /// </summary>
      public string ApplicationVersion
      {
         get
         {
            return this.applicationVersion;
         }

         private set
         {
            this.applicationVersion = value;
            // The event lets bindings pick up text that OnPrePerform sets after the view is bound.
            // The other two setters do the same.
            RaisePropertyChanged(() => ApplicationVersion);
         }
      }

      /// <summary>
      /// Gets the version of the Windows platform on which the application is running.
      /// </summary>
      public string SoftwarePlatform
      {
         get
         {           
            return this.softwarePlatform;
         }

         private set
         {
            this.softwarePlatform = value;
            RaisePropertyChanged(() => SoftwarePlatform);
         }
      }

      /// <summary>
      /// Gets the language of the platform on which the application is running.
      /// </summary>
      public string Language
      {
         get
         {
            return this.language;
         }

         private set
         {
            this.language = value;
            RaisePropertyChanged(() => Language);
         }
      }

      /// <summary>
      /// Gets the URI of the company's homepage.
      /// </summary>
      public Uri CompanyHomepageUri
      {
         get
         {
            // A new Uri is built from the resource on every read. An empty or relative resource
            // string makes the constructor throw.
            return new Uri(ThopEasyPlusRes.HelpRes.CompanyHomepageUri);
         }
      }

      /// <summary>
      /// Gets the email address of the company.
      /// </summary>
      public Uri CompanyEMailAddress
      {
         get
         {
            // Prefixing the mailto scheme turns a bare address into an absolute URI.
            return new Uri("mailto:" + ThopEasyPlusRes.HelpRes.CompanyEMailAddress);
         }
      }

      /// <summary>
      /// Gets or sets the dialog view model.
      /// </summary>
      /// <remarks>
      /// Needs to be set by the dialog view.
      /// </remarks>
      public IDialogViewModel DialogViewModel { get; set; }

      /// <summary>
      /// Implements overridden OnDialogOk method.
      /// </summary>
      /// <remarks>
      /// This is just a stub since for this dialog there is nothing to be done when 'Ok'
      /// is pressed.
      /// </remarks>
      public override void OnDialogOk()
      {
      }

      /// <summary>
      /// Is called when the dialog is loaded.
      /// </summary>
      public void DialogLoaded()
      {
      }

      /// <summary>
      /// Implementation of interface method to register command on the command handling infrastructure.
      /// </summary>
      /// <param name="commandData">Command data for which to register the command to pre-perform.</param>
      /// <param name="commandParameter">Command parameter for the pre-perform method.</param>
      /// <param name="commandPrePerformSuccess">Command pre-perform success.</param>
      /// <returns>Updated command pre-perform success.</returns>
      public bool OnPrePerform(ShowVersionCommandData commandData, object commandParameter, bool commandPrePerformSuccess)
      {
         // Initialize the properties in case the pre-perform was successful
         bool result = commandPrePerformSuccess;
         // If pre-perform already failed, the texts keep their previous values and the failure is
         // returned unchanged.
         if (result)
         {
            // Retrieve version in every pre-perform call
            this.ApplicationVersion = string.Format(
               "{0}: {1}", 
               ThopEasyPlusRes.HelpRes.ApplicationVersionLabel,                
               VersionInfoProvider.ApplicationVersion);

            // Each text has the form "Label: value". If the provider logged an error and returned
            // an empty string, only "Label: " is shown.
            this.SoftwarePlatform = string.Format(
               "{0}: {1}",
               ThopEasyPlusRes.HelpRes.SoftwarePlatformLabel,
               VersionInfoProvider.PlatformVersion);

            this.Language = string.Format(
               "{0}: {1}",
               ThopEasyPlusRes.HelpRes.LanguageLabel,
               VersionInfoProvider.PlatformLanguage);
         }

         return result;
      }

      /// <summary>
      /// Launches the company's homepage.
      /// </summary>
      public void OnLoadHomepageCommand()
      {
         // Any failure to start the shell handler is caught. The user is shown the address so they
         // can open it by hand.
         try
         {
            Process.Start(new ProcessStartInfo(CompanyHomepageUri.AbsoluteUri));
         }
         catch
         {
            string text = string.Format("{0} {1}", ThopEasyPlusRes.HelpRes.CouldNotLoadHomepageMessage, CompanyHomepageUri.AbsoluteUri); 
            this.userNotification.NotifyUser(
               text, 
               ThopEasyPlusRes.HelpRes.CouldNotLoadHomepageCaption,
               MessageBoxButton.OK,
               MessageBoxImage.Hand);
         }
      }

      /// <summary>
      /// Opens a new mail with the default client from the company service.
      /// </summary>
      public void OnSendEmailCommand()
      {
         // This uses the same mailto form as CompanyEMailAddress, so the shell starts the default
         // mail client.
         string mailTo = "mailto:" + ThopEasyPlusRes.HelpRes.CompanyEMailAddress;
         try
         {
            Process.Start(mailTo);
         }
         catch
         {
            // The bare address is shown so the user can write to it manually.
            string text = string.Format("{0} {1}", ThopEasyPlusRes.HelpRes.CouldNotSendEmailMessage, ThopEasyPlusRes.HelpRes.CompanyEMailAddress);
            this.userNotification.NotifyUser(
                text,
                ThopEasyPlusRes.HelpRes.CouldNotSendEmailCaption,
               MessageBoxButton.OK,
               MessageBoxImage.Hand);
         }
      }

      /// <summary>
      /// Clone needs to create a new instance of the view model in order to have an independent dialog view model for
      /// each dialog.
      /// </summary>
      /// <returns></returns>
      public object Clone()
      {
         // Each dialog gets its own view model only if IShowVersionViewModel is not registered as
         // a single shared instance.
         return ServiceLocator.Current.GetInstance<IShowVersionViewModel>();
      }

      /// <summary>
      /// Implements abstract DialogViewModelBase disposable method.
      /// </summary>
      /// <param name="isDisposing">True if view model is currently disposing.</param>
      protected override void Dispose(bool isDisposing)
      {
         // First call base class implementation
         base.Dispose(isDisposing);

         // This removal on explicit disposal pairs with the registration made in the constructor.
         if (isDisposing)
         {
            // Remove command registrar again
            ServiceLocator.Current.GetInstance<ICommandHandler>().RemoveRegistrar(this);
         }
      }
   }
}
