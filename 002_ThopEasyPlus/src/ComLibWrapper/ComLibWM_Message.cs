namespace ThopEasyPlus.ComLibWrapper
{
    /// <summary>
    /// Identifying for the "Window Messages" sent back by the "ComLib", invoked via the default SDK interface.
    /// Order and content of the message should therefore be well-defined, and correspond to the
    /// DLL definitions.
    /// </summary>
    public enum ComLibMessages
    {
        /// <summary>
        /// WM_USER is 0x0400, the start of the Windows private message range. The offsets must
        /// match the DLL, for example WM_PROGRESS is 0x0407.
        /// </summary>
        WM_USER = 0x0400,
        WM_RD_INFO_DONE = WM_USER + 5,
        WM_RD_LOG_DONE = WM_USER + 6,
        WM_PROGRESS = WM_USER + 7,
        WM_ERROR = WM_USER + 8,
        WM_PURGE_DONE = WM_USER + 9,
        WM_INITIALIZATION_DONE = WM_USER + 100,
        WM_NO_PUMP_FOUND = WM_USER + 101,
        WM_READ_CANCELLED = WM_USER + 102,
        WM_NO_PUMP_FILE_FOUND = WM_USER + 103,
        WM_NO_PUMP_FILE_FOUND_DONE = WM_USER + 104,
        WM_READ_ERROR = WM_USER + 105
    };

    /// <summary>
    /// The status of the communication via the ComLib interface.
    /// </summary>
    public enum ComState
    {
        /// <summary>
        /// Order and values must match the native ComLib status codes.
        /// </summary>
        Ok,
        Retry,
        NoDevice,
        DeviceInUse,
        Error,
        AccessError,
        Canceled
    };
}
