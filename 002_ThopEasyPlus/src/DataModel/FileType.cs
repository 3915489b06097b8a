namespace ThopEasyPlus.DataModel
{
    public enum FileType
    {
        Unsupported = 0,
        Log = 1,
        /// <summary>
        /// Thp is the older format without a version number, and Thpx adds one.
        /// </summary>
        Thp = 2, // like legacy Easy+
        Thpx = 3, // like Easy+ with version number
        pmp = 4,
    };
}
