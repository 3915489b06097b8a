/*
 * Checks at run time whether a native library loads and exports an entry point, looked up either
 * by name or by ordinal through Kernel32's LoadLibrary and GetProcAddress. Each overload loads the
 * library and asks for the export address. It returns true only when both the module handle and
 * the address are non-zero. Problems go to the user through the IUserNotification that the service
 * locator returns, not to the caller as exceptions.
 */
using System;
using System.Runtime.InteropServices;
using Meltenex.Infrastructure.UserNotification;
using CommonServiceLocator;

namespace ThopEasyPlus.ComLibWrapper
{


    public static class NativeMethodResolver
    {
        #region Kernel32

        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern UIntPtr LoadLibrary(String fileName);

        [DllImport("Kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern UIntPtr GetProcAddress(UIntPtr module, [MarshalAs(UnmanagedType.LPStr)] String procName);

        /// <summary>
        /// Binds the same GetProcAddress export a second time, taking a uint instead of a string.
        /// Windows reads a name argument whose high-order word is zero as an ordinal, so the
        /// ordinal travels as the pointer value itself.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetProcAddress", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern UIntPtr GetProcAddressOrdinal(UIntPtr module, uint ordinalNumber);

        #endregion

        /// <summary>
        /// Checks whether a method is present in a library.
        /// </summary>
        /// <param name="libraryName">Name of the library.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns></returns>
        public static bool MethodExists(string libraryName, string methodName)
        {
            UIntPtr hModule = UIntPtr.Zero;
            UIntPtr methodPointer = UIntPtr.Zero;

            try
            {
                hModule = LoadLibrary(libraryName);

                if (UIntPtr.Zero == hModule)
                {
                    // Read straight after the failed LoadLibrary, before another call can
                    // overwrite the last error. SetLastError = true on the import is what makes
                    // the value available.
                    int error = Marshal.GetLastWin32Error();

                    // Only this one error code produces a message, which tells the user that the
                    // DLL's bitness does not match the process. Any other load failure is silent
                    // and simply makes the method return false.
                    if (error == 0x000000c1)
                    {
                        var userNotification = ServiceLocator.Current.GetInstance<IUserNotification>();
                        if (userNotification != null)
                        {
                            userNotification.NotifyUser("The extenal DLL cannot be loaded because you are running the application in 64 bit mode, and the DLL is 32 bit.", "PInvoke Exception");
                        }
                    }
                }

                // Runs even when the load failed; the final check on hModule keeps the result
                // false in that case.
                methodPointer = GetProcAddress(hModule, methodName);
            }
            catch (Exception exception)
            {
                var userNotification = ServiceLocator.Current.GetInstance<IUserNotification>();
                if (userNotification != null)
                {
                    var notificationMessage = string.Format("Could not find method {0} on library {1}. Following message was caught:", methodName, libraryName);
                    notificationMessage += Environment.NewLine;
                    notificationMessage += exception;
                    userNotification.NotifyUser(notificationMessage, "PInvoke Exception");
                }
            }

            // Example: the library loads but the name is not exported, so methodPointer stays zero
            // and the result is false.
            return hModule != UIntPtr.Zero && methodPointer != UIntPtr.Zero;
        }


        /// <summary>
        /// Checks whether an ordinal is present in a library.
        /// </summary>
        /// <param name="libraryName">Name of the library.</param>
        /// <param name="ordinal">Ordinal number</param>
        /// <returns></returns>
        public static bool MethodExists(string libraryName, uint ordinal)
        {
            UIntPtr hModule = UIntPtr.Zero;
            UIntPtr methodPointer = UIntPtr.Zero;

            try
            {
                hModule = LoadLibrary(libraryName);
                // Unlike the by-name overload, a failed load gets no message here; only an
                // exception reaches the user.
                methodPointer = GetProcAddressOrdinal(hModule, ordinal);
            }
            catch (Exception exception)
            {
                var userNotification = ServiceLocator.Current.GetInstance<IUserNotification>();
                if (userNotification != null)
                {
                    string notificationMessage = string.Format("Could not find ordinal {0} on library {1}. Following message was caught:", ordinal, libraryName);
                    notificationMessage += Environment.NewLine;
                    notificationMessage += exception;
                    userNotification.NotifyUser(notificationMessage, "PInvoke Exception");
                }
            }

            return hModule != UIntPtr.Zero && methodPointer != UIntPtr.Zero;
        }
    }
}
