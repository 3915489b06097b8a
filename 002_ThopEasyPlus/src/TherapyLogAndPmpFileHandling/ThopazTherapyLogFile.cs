namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Thopaz Therapy Log file handling class.
    /// </summary>
    public class ThopazTherapyLogFile : TherapyLogFileBase, ITherapyLogFile
    {
        /// <summary>
        /// Gets the pump's type associated with the particular therapy log file type.
        /// </summary>
        public PumpType Pump
        {
            get { return PumpType.Thopaz; }
        }

        /// <summary>
        /// Gets the file version of the Therapy Log file.
        /// </summary>
        public uint FileVersion
        {
            // Every instance reports this constant, whatever the file contents.
            get { return 2000; }
        }
    }
}
