using System;
using System.Reflection;
using log4net;
using GalaSoft.MvvmLight;
using System.Windows;
using System.Windows.Input;

namespace Meltenex.Infrastructure.Commanding
{
    /// <summary>
    /// Base for commands whose can-execute check and execution are both handed to an
    /// ICommandHandler. TD needs a parameterless constructor because each command creates one data
    /// instance.
    /// </summary>
    public class CommandBase<TD> : ObservableObject, ICommandBase<TD> where TD : ICommandData, new()
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Constructors

        public CommandBase(ICommandHandler commandHandler)
        {
            this.commandHandler = commandHandler;
            // This single data instance is passed to every CanExecute and Execute call. Values set
            // on it persist between executions, and the handler overwrites its result flags each
            // time.
            this.commandData = new TD();
        }

        ~CommandBase()
        {
            // The finalizer passes false, so overrides must not touch other managed objects on
            // that path.
            this.Dispose(false);
        }

        #endregion

        #region ICommandBase<D> Members

        /// <summary>
        /// Gets the command handler that will be used for this command execution
        /// </summary>
        public ICommandHandler CommandHandler
        {
            get { return this.commandHandler; }
        }
        /// <summary>
        /// Gets the command data that can be configure for command execution
        /// </summary>
        public TD CommandData
        {
            get { return this.commandData; }
        }
        /// <summary>
        /// This method is invoked when executing
        /// </summary>
        /// <param name="parameter">The command parameter</param>
        public void Execute(Object parameter)
        {
            // The handler's success result is not returned here; it is stored in
            // CommandData.ExecuteSuccess.
            this.commandHandler.ExecuteCommand<TD>(this, this.commandData, parameter);
        }
        /// <summary>
        /// This method is used to determine if the command can be executed
        /// This method is invoked when requerying for command execution
        /// </summary>
        /// <param name="parameter">The command parameter</param>
        /// <returns>True indicates that command can be executed. False indicates that command cannot be executed</returns>
        public bool CanExecute(Object parameter)
        {
            // Besides returning the decision, the handler stores it in
            // CommandData.CanExecuteSuccess.
            return this.commandHandler.CanExecuteCommand<TD>(this, this.commandData, parameter);
        }

        /// <summary>
        /// Determine if this command can be performed for the given parameter.
        /// There are two other chances to make decision in adition to the implementation
        /// in this method. They are:
        /// 1. ICommandCanPerformRegistrar.OnCanPerform() after this
        /// method to allow the registrar to override the decision
        /// made in this method
        /// 2. ICommandPrePerformRegistrar.OnPrePerform() after PrePerform() and before Perform()
        /// to allow the registrar to override the decision
        /// made in this method
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        /// <returns>True means this command can be performed. False means this command can not be performed</returns>
        public virtual bool CanPerform(Object parameter)
        {
            return true;
        }

        /// <summary>
        /// Determine if this command can be performed for the given parameter.
        /// Generally, this method should perform the preparation for executing this command.
        /// There are two other chances to make decision in adition to the implementation
        /// in this method. They are:
        /// 1. ICommandPrePerformRegistrar.OnPrePerform() after this
        /// method to allow the registrar to override the result made in this method
        /// 2. ICommandPerformRegistrar.OnPerform() after the Perform()
        /// to allow the registrar to override the result made in this method
        /// </summary>
        /// <param name="parameter">Command parameter</param>
        /// <returns>True means this command can be performed</returns>
        public virtual bool PrePerform(Object parameter)
        {
            return true;
        }

        /// <summary>
        /// Execute the command for this given parameter.
        /// This method is invoked after the PrePerform() and before 
        /// ICommandPostPerformRegistrar.OnPostPerform() and PostPerform()
        /// The return value of this method can be over-written by 
        /// ICommandPerformRegistrar.OnPerform(). 
        /// </summary>
        /// <param name="parameter">The command parameter</param>
        /// <param name="prePerformSuccess">The result of PrePerform()</param>
        /// <returns>True means that this command is performed successfully</returns>
        public virtual bool Perform(Object parameter, bool prePerformSuccess)
        {
            // The handler calls this even when PrePerform or a pre-perform registrar reported
            // failure. It then reports the execution as failed whatever is returned, but any side
            // effects done here still happen.
            return true;
        }

        /// <summary>
        /// Finish the command for this given parameter. This method is invoked
        /// after Perform() and before ICommandPostPerformRegistrar.OnPostPerform()
        /// </summary>
        /// <param name="parameter">The command parameter</param>
        /// <param name="performSuccess">The result of Perform()</param>
        public virtual void PostPerform(Object parameter, bool performSuccess)
        {
        }

        #endregion

        #region Inplement IDisposable

        /// <summary>
        /// CanExecute is re-evaluated whenever WPF's CommandManager suggests a requery, not on a
        /// per-command signal. CommandManager keeps only weak references to these handlers, so a
        /// subscriber must keep its delegate alive.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Release the resource
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Release the resource
        /// </summary>
        /// <param name="isDisposing">True if dispose and false if just finalizer</param>
        public virtual void Dispose(Boolean isDisposing)
        {
        }

        #endregion

        #region Private Members

        private readonly TD commandData;

        private readonly ICommandHandler commandHandler;

        #endregion
    }
}
