using Meltenex.Infrastructure.Commanding;

namespace ThopEasyPlus.Export
{
    /// <summary>
    /// Carries the target path and the outcome flags of the CSV export command.
    /// </summary>
    public class ExportTherapyToCsvCommandData : ICommandData
    {
        #region Properties for CommandData

        #region CanExecuteSuccess

        /// <summary>
        /// The CanExecuteSuccess flag, indicates if <see cref="CreateTherapyLogFilesCommandHandler.ActionCanExecute"> ActionCanExecute</see> has returned true.
        /// </summary>
        public bool CanExecuteSuccess { get; set; }

        #endregion

        #region ExecuteSuccess

        /// <summary>
        /// The ExecuteSuccess flag, indicates if the <see cref="CreateTherapyLogFilesCommandHandler.Action">  Action</see> has finished without exceptions.
        /// </summary>
        public bool ExecuteSuccess { get; set; }

        #endregion


        #region FilePath

        /// <summary>
        /// The selected file path
        /// </summary>
        public string FilePath
        { get; set; }

        #endregion
        #endregion
    }
}
