namespace ThopEasyPlus.Communication
{
    /// <summary>
    /// The status of ReadInfoData. In the current implementation the states are executed sequentially with
    /// only one step at a time, the reason for this being the lack of clear documentation about how to use the 
    /// ZaldabexReadInfo command. For the time being it will not be used in parallel, which might accelerate the read data
    /// command.
    /// </summary>
    public enum ReadInfoDataState
    {
        /// <summary>
        /// Steps run one after another, first the Thopaz pump and then the Thopaz+ pump.
        /// </summary>
        Uninitialized,
        StartReadThopazPumpInfo,
        StartReadThopazPlusPumpInfo,
        NoPumpFound,
        GeneralError,
        Done,
        Cancel
    };
}
