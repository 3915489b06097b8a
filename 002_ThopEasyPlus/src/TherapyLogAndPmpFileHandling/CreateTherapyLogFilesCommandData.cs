using System.Reflection;
using log4net;
using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Carries the file type and path into the log-file creation command, and reports back whether
    /// it could run and whether it succeeded.
    /// </summary>
    public class CreateTherapyLogFilesCommandData : ICommandData
    {
        #region Logging 

        protected static readonly ILog Log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Constructors

        public CreateTherapyLogFilesCommandData()
        {
            Log.Debug("CreateTherapyLogFilesCommandData created.");
        }

        #endregion

        #region Properties for CommandData

        /// <summary>
        /// This property is for passing the file type as <see cref="FileType"/>.
        /// </summary>
        public ThopEasyPlus.DataModel.FileType FileType { get; set; }

        /// <summary>
        /// The selected file path
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// The CanExecuteSuccess flag, indicates if <see cref="CreateTherapyLogFilesCommandHandler.ActionCanExecute">
        /// ActionCanExecute</see> has returned true.
        /// </summary>
        public bool CanExecuteSuccess { get; set; }

        /// <summary>
        /// The ExecuteSuccess flag, indicates if the <see cref="CreateTherapyLogFilesCommandHandler.Action"> Action</see>
        /// has finished without exception.
        /// </summary>
        public bool ExecuteSuccess { get; set; }

        #endregion
    }
}
