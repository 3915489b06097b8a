/*
 * Static properties that build the application version, platform and language text shown on the
 * version dialog. Each getter catches any exception, logs its message and returns an empty string
 * instead, so callers always receive a string.
 */
using System;
using System.Linq;
using System.Management;
using log4net;

namespace ThopEasyPlus.Help
{
   /// <summary>
   /// Class to provide application, platform and language version. It uses WMI to determine the name
   /// of the operating system.
   /// </summary>
   public class VersionInfoProvider
   {
      protected static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

      public static string ApplicationVersion
      {
         get
         {
            var result = string.Empty;
            try
            {
               // Reports the executing assembly's version as dotted text.
               result = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception ex)
            {
               Log.Error("Exception while reading application version: " + ex.Message);
            }

            return result;
         }
      }

      public static string PlatformVersion
      {
         get
         {
            string strResult = string.Empty;
            try
            {
               using ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
               using ManagementObjectCollection results = searcher.Get();

               // Takes the Caption property of the first operating system object returned by the
               // WMI query. A missing or non-string value becomes null through the as cast and is
               // then replaced below.
               string operatingSystem = results
                                            .OfType<ManagementObject>()
                                            .Select(item => item.GetPropertyValue("Caption"))
                                            .FirstOrDefault()
                                            as string;

               if (string.IsNullOrEmpty(operatingSystem))
               {
                  operatingSystem = "Unknown plattform";
               }

               string version = System.Environment.OSVersion.Version.ToString();

               var strArch = System.Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";

               // The result reads as caption, architecture and then the version in parentheses,
               // for example "<caption> 64-bit (<version>)".
               strResult = string.Format("{0} {1} ({2})", operatingSystem, strArch, version);
            }
            catch (Exception ex)
            {
               Log.Error("Exception while reading platform version: " + ex.Message);
            }
            return strResult;
         }
      }

      public static string PlatformLanguage
      {
         get
         {
            var result = string.Empty;
            try
            {
               // NativeName is the culture's name written in that culture's own language.
               result = System.Globalization.CultureInfo.CurrentUICulture.NativeName;
            }
            catch (Exception ex)
            {
               Log.Error("Exception while reading current ui culture: " + ex.Message);
            }

            return result;
         }
      }
   }
}
