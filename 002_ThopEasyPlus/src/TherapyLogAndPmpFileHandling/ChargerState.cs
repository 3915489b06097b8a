namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// To avoid verbose evaluation of the status, decode and display the status information
    /// directly as their respective meaning.
    /// </summary>
    public enum ChargerState
    {
        //< CHARGE STATE defines
        Error = 0,
        /// <summary>
        /// Values are raw device codes; gaps are intentional and must not be renumbered.
        /// </summary>
        Off = 10, 
        InProgress = 40,
        Complete = 50
    }
}
