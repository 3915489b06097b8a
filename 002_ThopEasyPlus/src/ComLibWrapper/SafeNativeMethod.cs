namespace ThopEasyPlus.ComLibWrapper
{
    /// <summary>
    /// Base of the native method wrappers: a wrapper calls its export only when the library and
    /// the export can be found.
    /// </summary>
    public abstract class SafeNativeMethod
    {
        private readonly string libraryName;
        private readonly string methodName;

        protected SafeNativeMethod(string libraryName, string methodName)
        {
            this.libraryName = libraryName;
            this.methodName = methodName;
        }

        protected bool CanInvoke()
        {
            return NativeMethodResolver.MethodExists(this.libraryName, this.methodName);
        }
    }
}
