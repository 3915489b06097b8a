namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// Class to organize the data of a log file for a Thopaz+ pump.
    /// </summary>
    public class SpeTherapyLogFile : TherapyLogFileBase, ITherapyLogFile
    {
        #region ITherapyLogFile

        /// <summary>
        /// Fixed metadata for this pump type: no header and version 0.
        /// </summary>
        public PumpType Pump
        {
            get
            {
                return PumpType.ThopazPlus;
            }
        }

        public uint FileHeaderLength
        {
            get
            {
                return 0;
            }
        }

        public uint FileVersion
        {
            get
            {
                return 0;
            }
        }

        #endregion
    }
}
