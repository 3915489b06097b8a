namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// The status of ReadTherapyLogData. In the current implementation the states are executed sequentially with
    /// only one step at a time, the reason for this being the lack of clear documentation about how to use the 
    /// ZaldabexRead command. For the time being it will not be used in parallel, which might accelerate the read data
    /// command.
    /// </summary>
    public enum ReadTherapyLogDataState
    {
        /// <summary>
        /// Uninitialized must remain the first value, because 0 is the default for a new field.
        /// </summary>
        Uninitialized,
        StartReadThopazPump,
        StartReadThopazPlusPump,
        /// <summary>
        /// The pump file is purged after a successful read when purging is enabled.
        /// </summary>
        PurgePumpFile,
        NoPumpFound,
        NoPumpFileFound,
        GeneralError,
        Done,
        CancelRead,
        CancellationDone,
        Initializing,
        ReadError
    };
}
