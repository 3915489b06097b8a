/*
 * Holds one pump file's headers and its log chunks grouped by therapy id. The constructor reads a
 * legacy file header and then a pump info header from the stream. It leaves the stream after them,
 * or at 0 when a failed header check in DevelopmentMode rewinds it. The caller then passes each
 * chunk to AddLogChunk and that chunk's validation results to AddValidationErrors, which all
 * collect into Errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ThopEasyPlus.ComLibWrapper;
using ThopEasyPlus.Settings;
using ThopEasyPlus.Utilities;
using log4net;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public class PumpFile : IPumpFile
    {
        private readonly ApplicationRunningMode applicationRunningMode;

        protected static readonly ILog Log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected static readonly ILog TraceLog = LogManager.GetLogger("TraceLogger");

        /// <summary>
        /// Backing field for SerialNumber; null means the serial has not been set yet.
        /// </summary>
        private string serialNumber;



        public PumpFile(FileStream fs, ApplicationRunningMode applicationRunningMode)
        {
            this.applicationRunningMode = applicationRunningMode;
            // Keyed by therapy id; each list keeps its chunks in the order they were added.
            LogContainers = new Dictionary<ushort, List<ZaldabexLogChunk>>();
            Errors = new List<IDictionary<Type, object>>();
            
            // The two headers are read back to back, so the legacy header must come first in the
            // stream.
            FileHeader = StructConverter.ReadStruct<LegacyFileHeader>(fs);
            InfoHeader = StructConverter.ReadStruct<PumpInfoHeader>(fs);
            
            //check file header crc            
            // Only the legacy header CRC decides here. The pump info header is replaced with
            // placeholders when that check fails.
            if (false == FileHeader.CheckCrc())
            {
                Log.Error("Crc Check of PumpFile LegacyHeader failed!");

                // reset to error header state
                var errorHeader = new LegacyFileHeader();
                errorHeader.SetProductName("Unknown");
                FileHeader = errorHeader;
                // The info header is rebuilt empty, so none of the values read after a failed CRC
                // survive. Its serial stays the placeholder unless DevelopmentMode finds one in
                // the file name.
                InfoHeader = new PumpInfoHeader();
                InfoHeader.SetSerial("#######");

                // if mode is debug 
                if(ApplicationRunningMode.DevelopmentMode == this.applicationRunningMode)
                {
                    Log.Warn("The FileHeader seems to be incorrect. Reset file stream and try to read plain spe log.");
                    // Rewinding makes a caller that reads chunks from the current position start
                    // at byte 0 and treat the whole file as chunks.
                    fs.Position = 0;                
                    var regexPattern = SettingsReader.GetSavedSnRegexPatternOrDefault(); 
                    // The serial is taken from the file name without its extension, using the
                    // saved pattern; an empty result keeps the placeholder.
                    var serial = Util.GetSerialFromFileWithRegex(Path.GetFileNameWithoutExtension(fs.Name), regexPattern);
                    if (!string.IsNullOrEmpty(serial))
                    {
                        InfoHeader.SetSerial(serial);
                    }                
                }
            }
            // This is the constructor's only assignment, so the set-once setter succeeds here. The
            // value is the serial that was read, the placeholder, or the serial taken from the
            // file name.
            SerialNumber = InfoHeader.SerialNbr;
        }

        #region Properties

        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                // A second assignment throws even with the same value, while assigning null leaves
                // the property open to be set again.
                if (null == serialNumber)
                {
                    serialNumber = value;
                }
                else
                {
                    throw new Exception("The Serialnumber can only be set once!");
                }
            }
        }

        public PumpType Pump
        {
            get;
            private set;
        }

        public LegacyFileHeader FileHeader { get; private set; }

        public PumpInfoHeader InfoHeader { get; set; }

        public IList<IDictionary<Type, object>> Errors { get; private set; }

        #endregion

        #region Methods

        public IDictionary<ushort, List<ZaldabexLogChunk>> LogContainers { get; private set; }

        public int TherapyCount
        {
            // Counts distinct therapy ids, not chunks: three chunks with ids 4, 4 and 9 give 2.
            get { return LogContainers.Count; }
        }

        public void AddLogChunk(ZaldabexLogChunk logChunk)
        {
            var therapyId = logChunk.Header.TherapyId;
            if (!LogContainers.ContainsKey(therapyId))
            {
                LogContainers.Add(therapyId, new List<ZaldabexLogChunk>());
            }

            uint signature = logChunk.Header.Signature;
            // The chunk is stored before its signature is checked, so a chunk with an unknown
            // signature is kept and is also recorded in Errors.
            LogContainers[therapyId].Add(logChunk);
            if (signature == (uint)ZaldabexLogChunk.SignatureThopazPlusLog)
            {
                return; // we're done
            }
            if (signature == (uint)ZaldabexLogChunk.SignatureEventPart)
            {
                return; 
            }
            if (signature == (uint)ZaldabexLogChunk.SignatureThopazLog)
            {
                return; 
            }
            // Each error is a dictionary keyed by type: ErrorType maps to the error kind and
            // ErrorText to a message, which here shows the signature in hexadecimal.
            IDictionary<Type, object> validationError = new Dictionary<Type, object>();
            validationError.Add(typeof(ErrorType), ErrorType.ErrorTypes.UnknownSignature);
            validationError.Add(typeof(ErrorText), string.Format("Unknown Signature! 0x{0:X}", logChunk.Header.Signature));
            AddValidationError(validationError);            
        }
        
        public void AddValidationErrors(IList<IDictionary<Type, object>> validationErrors)
        {
            foreach (var validationError in validationErrors)
            {
                Errors.Add(validationError);
            }
        }

        public void AddValidationError(IDictionary<Type, object> validationError)
        {
            Errors.Add(validationError);
        }

        #endregion
    }
}
