namespace ThopEasyPlus.ComLibWrapper
{
    /// <summary>
    /// Result codes of the ComLib functions: ok, or the -1 the wrappers return when the export
    /// cannot be called.
    /// </summary>
    public enum ErrorsComLib
    {
        CanNotInvokeDLLMethod = -1,
        ok = 0
    }
}
