/*
 * Reads therapy log files and splits pump files into log files. Load detects the format from the
 * headers at the start of a file, picks an ITherapyLogFile type, then reads fixed-size chunks and
 * attaches each chunk with its validation errors. CreateLogFilesFromPumpFile reads a pump file
 * through PumpFile, which groups chunks by therapy id, and writes one log file per id through
 * SaveLogFile. SaveLogFile writes a ThopEasyPlus header, the pump info header and the chunks.
 * ValidateChunk is used on both paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.DataModel;
using ThopEasyPlus.Utilities;
using log4net;
using Meltenex.Infrastructure.UserNotification;
using ThopEasyPlus.Settings;
using ThopEasyPlusRes;
using Unity;
using CommonServiceLocator;
using System.Linq;
using System.Windows;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public class TherapyLogFileHandler : ITherapyLogFileHandler
    {
        protected static readonly ILog Log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected static readonly ILog TraceLog = LogManager.GetLogger("TraceLogger");

        protected static UnityContainer UnityContainer;

        #region Properties

        public string FileName { get; private set; }

        public StructConverter StructConverter
        {
            get { return structConverter; }
        }

        /// <summary>
        /// Set per instance from Util.GetApplicationRunningMode(). CreateLogFilesFromPumpFile
        /// passes it to PumpFile, while Load uses its own parameter instead.
        /// </summary>
        public ApplicationRunningMode ApplicationRunningMode { get; set; } = Util.GetApplicationRunningMode();

        #endregion

        #region Attributes

        private readonly StructConverter structConverter = new StructConverter();

        public readonly LegacyFileHeader MyHeader = new LegacyFileHeader();

        #endregion

        #region Methods
        /// <summary>
        /// Decides whether the legacy header can be used. With a failed CRC, the header still
        /// counts as valid when either the product name is ThopEasy or the version lies in 1100 to
        /// 1999, and it is rejected only when both fail. With a good CRC the result is always true:
        /// versions of 2000 or more are logged as expected, and lower ones only produce an error
        /// log entry.
        /// </summary>
        private bool HasValidLegacyFileHeader(LegacyFileHeader header)
        {
            var result = true;
            var isCrcOkay = header.CheckCrc();
            Log.DebugFormat("LegacyHeader.CRC: 0x{0:X} = {1}!", header.GetCrc(), isCrcOkay);

            string productName = header.GetProductName();
            uint fileVersion = header.GetFileVersion();
            if (isCrcOkay == false)
            {
                bool isProductNameValid = productName.Equals("ThopEasy");
                // For example, a header with a failed CRC, product name Other and version 1500
                // passes, while the same header with version 900 is rejected.
                bool isVersionValid = (fileVersion >= 1100) && (fileVersion < 2000);  // versions prior to 2000 are valid
                Log.DebugFormat("Header has a valid ProductName ({1}): {0}", isProductNameValid, productName);
                Log.DebugFormat("Header has a valid Version ({1}): {0}", isVersionValid, fileVersion);
                if (!isProductNameValid && !isVersionValid)
                {
                    Log.Warn("LegacyHeader was not valid.");
                    result = false;
                }
            }
            else
            {
                bool isVersionValid = fileVersion >= 2000;
                if (isVersionValid)
                {
                    Log.Info("LegacyHeader Version is at least 2000.");
                    result = true;
                }
                else
                {
                    Log.Error("Unexpected result: the header version is < 2000 but the crc is true.");
                }
            }
            return result;
        }

        /// <summary>
        /// A plausibility check for a pump info header read without any CRC. Four field tests are
        /// counted and at least three must pass. For example, language "de", hardware "200.3",
        /// serial "0" and major firmware 2 pass three tests, because 0 is not above zero, so the
        /// header is accepted.
        /// </summary>
        private bool HasValidPumpInfoData(ThopEasyPlus.ComLibWrapper.PumpInfoHeader pumpInfoHeader)
        {
            var result = true;
            var languageCheck = pumpInfoHeader.Language.Length <= 4;
            var hwVersionCheck = pumpInfoHeader.HwVersion.StartsWith("200.");

            long serialNbr;
            // A non-numeric serial, or one too large for long, fails TryParse and so fails this
            // test.
            var serialNbrTest = long.TryParse(pumpInfoHeader.SerialNbr, out serialNbr);
            var serialNbrParseTest = serialNbrTest && (serialNbr > 0);

            var majFwVersionCheck = pumpInfoHeader.MajorFwVersion > 0;
            var dataAnalysis = new List<bool>
                                   {
                                       languageCheck,
                                       hwVersionCheck,
                                       serialNbrParseTest,
                                       majFwVersionCheck
                                   };
            var sumCheck = dataAnalysis.Where(check => check).Count();
            if (3 > sumCheck)
            {
                // don't know if there are cases with 1 or 2 validations
                result = false;
            }
            Log.DebugFormat("{0} fields were evaluated as true.", sumCheck);

            return result;
        }

        /// <summary>
        /// Opens the file read-only and picks the type in three steps. First it tries a legacy
        /// header that HasValidLegacyFileHeader accepts. If that fails, it tries a pump info header
        /// at offset 0 that HasValidPumpInfoData accepts. If that also fails, it uses a
        /// SpeTherapyLogFile whose chunks start at offset 0. It throws ArgumentException when the
        /// directory is missing and Exception when the file is shorter than the smaller header.
        /// </summary>
        public ITherapyLogFile Load(string filePath, ApplicationRunningMode applicationRunningMode)
        {
            // Only the directory is checked here; a missing file in an existing directory raises
            // FileNotFoundException from the FileStream constructor.
            if (!Directory.Exists(Path.GetDirectoryName(filePath)))
            {
                throw new ArgumentException(string.Format("The passed directory {0} does not exist.", filePath));
            }
            Log.DebugFormat("Loading file {0}", filePath);
            using (var readFile = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                ITherapyLogFile therapyLogFile = null;
                
                // check file length
                if (readFile.Length < Math.Min(LegacyFileHeader.GetSize(), PumpInfoHeader.GetSize()))
                {
                    throw new Exception(string.Format("The log file {0} is smaller than all possible formats.", filePath));
                }

                // This read advances the stream, and each fallback below sets Position back to 0
                // before reading again.
                var fileHeader = StructConverter.ReadStruct<LegacyFileHeader>(readFile);
                if (!HasValidLegacyFileHeader(fileHeader))
                {
                    Log.Warn("The FileHeader seems to be incorrect. Try to read version prior to ThopEasy 1100.");
                    readFile.Position = 0;
                    var pumpHeader =
                        StructConverter.ReadStruct<ThopEasyPlus.ComLibWrapper.PumpInfoHeader>(readFile);
                    if (!HasValidPumpInfoData(pumpHeader))
                    {
                        Log.Warn(
                            "PumpInfoHeader-Header seems to be incorrect. Try to read version prior to ThopEasy 1000.");
                        readFile.Position = 0;
                        // In ReleaseMode the user is warned through the IUserNotification service,
                        // which is resolved via the service locator; loading continues in every
                        // mode.
                        if (applicationRunningMode == ApplicationRunningMode.ReleaseMode)
                        {
                            var userNotification = ServiceLocator.Current.GetInstance<IUserNotification>();
                            var warningMessage = string.Format(TherapyLogFileHandlerRes.UnsupportedFileLoadWarning, filePath);
                            userNotification.NotifyUser(warningMessage, TherapyLogFileHandlerRes.FileLoadWarningCaption,
                                                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        Log.Warn("This File ist most probably from Spe-Tool");                        
                        therapyLogFile = new SpeTherapyLogFile();
                        // The same placeholder serial that PumpFile uses when its header check
                        // fails.
                        therapyLogFile.SerialNumber = "#######";
                    }
                    else
                    {
                        Log.Warn("This File is from ThopEasy 1.0.0.");
                        // The stream stays just after the pump info header, so chunk reading
                        // starts right behind it, with no legacy header in front.
                        therapyLogFile = new ThopazTherapyLogFile();
                        var serialNumber = pumpHeader.SerialNbr;
                        var hardwareVersion = pumpHeader.HwVersion;
                        var majorFwVersion = pumpHeader.MajorFwVersion;
                        var minorFwVersion = pumpHeader.MinorFwVersion;
                        Log.InfoFormat("Pump Header from pump sn#:{0}, hw:{1}, fw:{2}.{3}", serialNumber,
                                        hardwareVersion, majorFwVersion, minorFwVersion);                    
                        therapyLogFile.SerialNumber = serialNumber;
                    }
                    
                }
                else
                {
                    var fileVersion = fileHeader.GetFileVersion();
                    Log.InfoFormat("Log File Version {0} opened.", fileVersion);
                    var productName = fileHeader.GetProductName();
                    // Only the exact, case-sensitive names ThopEasy and ThopEasyPlus pick a type;
                    // any other name leaves therapyLogFile null for the check below.
                    if (productName.Equals("ThopEasy"))
                    {
                        therapyLogFile = new ThopazTherapyLogFile();
                    }
                    else if (productName.Equals("ThopEasyPlus"))
                    {
                        therapyLogFile = new ThopazPlusTherapyLogFile();
                    }
                    Log.InfoFormat("Log file was created by {0}.", productName);
                    // The pump info header follows the legacy header directly. Its CRC result only
                    // decides what is logged, and the serial below is taken either way.
                    var pumpHeader = StructConverter.ReadStruct<PumpInfoHeader>(readFile);
                    if(PumpInfoHeader.CheckCrc(pumpHeader) == false)
                    {
                        Log.Error("PumpInfoHeader-Header CRC wrong");                    
                    }
                    else
                    {
                        var serialNumber = pumpHeader.SerialNbr;
                        var hardwareVersion = pumpHeader.HwVersion;
                        var majorFwVersion = pumpHeader.MajorFwVersion;
                        var minorFwVersion = pumpHeader.MinorFwVersion;
                        Log.InfoFormat("Pump Header from pump sn#:{0}, hw:{1}, fw:{2}.{3}", serialNumber,
                                        hardwareVersion, majorFwVersion, minorFwVersion);                    
                    }
                    // check if one of above cases was entered
                    if (null == therapyLogFile)
                    {
                        // An unknown product name ends loading with FileFormatException in
                        // ReleaseMode; in other modes a ThopazPlusTherapyLogFile is used so the
                        // chunks are still read.
                        if (applicationRunningMode == ApplicationRunningMode.ReleaseMode)
                        {
                            throw new FileFormatException("No valid TherapyLogFile type was detected.");
                        }

                        //logwrite for test purposes
                        Log.Fatal("In ReleaseMode this would have cause an exception!");
                        
                        //therapyLogFile set for test purposes
                        therapyLogFile = new ThopazPlusTherapyLogFile();  

                    }
                    therapyLogFile.SerialNumber = pumpHeader.SerialNbr;
                }
                // Reads every whole chunk; a trailing part of a chunk is left unread.
                while (readFile.Position <= readFile.Length - Marshal.SizeOf(typeof(ZaldabexLogChunk)))
                {
                    // If a chunk took 64 bytes, a stream at 100 with a length of 300 reads at 100,
                    // 164 and 228. Position 292 is above 236, so the last 8 bytes stay unread.
                    var currentChunk = StructConverter.ReadStruct<ZaldabexLogChunk>(readFile);
                    therapyLogFile.AddLogChunk(currentChunk);
                    // The chunk's validation errors are attached alongside whatever AddLogChunk
                    // records itself.
                    therapyLogFile.AddValidationErrors(ValidateChunk(currentChunk));
                }
                return therapyLogFile;
            }
        }

        /// <summary>
        /// extracts log files from <see cref="FileType.pmp"/>
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="targetPath"></param>
        public void CreateLogFilesFromPumpFile(FileType type, string sourcePath, string targetPath)
        {
            if (!File.Exists(sourcePath))
            {
                throw new ArgumentException(string.Format("The passed pump file {0} does not exist.", sourcePath));
            }
            if (!Directory.Exists(Path.GetDirectoryName(targetPath)))
            {
                throw new ArgumentException(string.Format("The passed directory {0} does not exist.", targetPath));
            }
            // This check queries Util.GetApplicationRunningMode() directly, so a value assigned to
            // the ApplicationRunningMode property does not change it.
            if ((type != FileType.pmp) && (Util.GetApplicationRunningMode() != ApplicationRunningMode.DevelopmentMode))
            {
                throw new ArgumentException(string.Format("Log files cannot be extracted from the given file type: {0}", type.ToString()));
            }
            IPumpFile pumpFile;
            using (var readFile = new FileStream(sourcePath, FileMode.Open, FileAccess.Read))
            {
                // The PumpFile constructor consumes both headers, so Position now marks the first
                // chunk. It is 0 instead when the constructor rewound in DevelopmentMode after a
                // failed header check.
                pumpFile = new PumpFile(readFile, ApplicationRunningMode);

                var chunkSize = Marshal.SizeOf(typeof(ZaldabexLogChunk));
                var rest = (readFile.Length - readFile.Position);
                // Dividing in double exposes a partial trailing chunk, and the tolerance absorbs
                // rounding. The loop below then reads the whole count.
                var chunkCount = (double)rest / chunkSize;
                // The remaining length must be a whole number of chunks. For example, 3 chunks of
                // 64 bytes leave a rest of 192, which is allowed, while 200 throws.
                if (Math.Abs(chunkCount % 1d) > 0.0001)
                {
                    throw new InvalidDataException(string.Format(
                        "Unexpected file size during the conversion of the pump file {0} to the log file {1}.",
                        sourcePath, targetPath));
                }
                for (var j = 0; j < chunkCount; j++)
                {
                    var currentChunk = StructConverter.ReadStruct<ZaldabexLogChunk>(readFile);
                    pumpFile.AddLogChunk(currentChunk);
                    pumpFile.AddValidationErrors(ValidateChunk(currentChunk));                    
                }
            }
            // Files are written after the source stream is closed, one per therapy id, each with
            // that id's chunks in read order and the pump's info header. For example, serial 12345
            // with ids 3 and 7 gives 12345_3.log and 12345_7.log before the unique-name step.
            foreach (var logContainer in pumpFile.LogContainers)
            {
                var logName = pumpFile.SerialNumber + "_" + logContainer.Key + ".log";
                SaveLogFile(targetPath, logName, logContainer.Value, pumpFile.InfoHeader);
            }
        }

        #region statics

        /// <summary>
        /// Writes one log file in the order Load reads it: a LegacyFileHeader naming ThopEasyPlus
        /// with version 2000, then the given pump info header, then the chunks in list order.
        /// </summary>
        public static void SaveLogFile(string targetPath, string fileName, IList<ZaldabexLogChunk> logData, PumpInfoHeader pumpInfoHeader)
        {
            fileName = Util.GetNextUniqueLogFileName(Path.Combine(targetPath, fileName));
            var filePath = Path.Combine(targetPath, fileName);

            var fileHeader = new LegacyFileHeader();
            fileHeader.SetProductName("ThopEasyPlus");
            fileHeader.SetFileVersion(2000);

            // FileMode.CreateNew throws IOException if the file already exists, so the name from
            // GetNextUniqueLogFileName has to be unused.
            using (var fs = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write))
            {
                // write header
                StructConverter.SaveStruct(fs, fileHeader);

                // write pumpInfo
                StructConverter.SaveStruct(fs, pumpInfoHeader);

                TraceLog.DebugFormat("Saving log file {0} to {1}", fileName, targetPath);
                foreach (var chunk in logData)
                {
                    StructConverter.SaveStruct(fs, chunk);
                }
            }
        }

        #endregion
        #endregion

        #region Validation

        /// <summary>
        /// Returns zero, one or two error entries for a chunk. One is added when the CRC over the
        /// chunk's serialized bytes fails, and one when its signature is none of the three known
        /// kinds. On the pump file path, PumpFile.AddLogChunk adds its own entry for an unknown
        /// signature as well.
        /// </summary>
        private static IList<IDictionary<Type, object>> ValidateChunk(ZaldabexLogChunk currentChunk)
        {
            IList<IDictionary<Type, object>> results = new List<IDictionary<Type, object>>();

            var bytes = StructConverter.SerializeMessage(currentChunk);
            if (!ZaldabexCRC.CrcOK(bytes))
            {
                IDictionary<Type, object> errorResult = new Dictionary<Type, object>();
                errorResult.Add(typeof (ErrorType), ErrorType.ErrorTypes.CrcError);
                errorResult.Add(typeof (ErrorText), "Chunk with wrong CRC");
                results.Add(errorResult);
            }

            // check signature field
            switch ((ZaldabexChunkSignatures)currentChunk.Header.Signature)
            {
                case ZaldabexChunkSignatures.SignatureThopazPlusLog:
                    break;
                case ZaldabexChunkSignatures.SignatureThopazLog:
                    break;
                case ZaldabexChunkSignatures.SignatureEventPart:
                    break;
                default:
                    IDictionary<Type, object> errorResult = new Dictionary<Type, object>();
                    errorResult.Add(typeof(ErrorType), ErrorType.ErrorTypes.UnknownSignature);
                    // This message shows the signature in decimal, while PumpFile's message shows
                    // it in hexadecimal.
                    errorResult.Add(typeof(ErrorText), string.Format("The signature {0} is not implemented.", currentChunk.Header.Signature));
                    results.Add(errorResult);
                    break;
            }

            return results;
        }

        #endregion
    }
}
