/*
 * Describes Thopaz Plus log files with fixed values: pump type ThopazPlus, FileHeaderLength 0 and
 * file version 2000, the version SaveLogFile writes.
 */
namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public class ThopazPlusTherapyLogFile : TherapyLogFileBase, ITherapyLogFile
    {
        #region ITherapyLogFile Members

        public PumpType Pump
        {
            get { return PumpType.ThopazPlus; }
        }

        public uint FileHeaderLength
        {
            get { return 0; }
        }

        public uint FileVersion
        {
            get { return 2000; }
        }            


        #endregion
    }
}
