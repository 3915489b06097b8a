/*
 * Contract for a pump file that collects log chunks and validation errors, and exposes its serial
 * number, pump type, headers and therapy count.
 */
using System.Collections.Generic;
using ThopEasyPlus.ComLibWrapper;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{


    public interface IPumpFile
    {
        string SerialNumber { get; set; }
        PumpType Pump { get; }
        void AddLogChunk(ZaldabexLogChunk logChunk);
        /// <summary>
        /// Each error is a dictionary keyed by System.Type rather than a single message.
        /// </summary>
        void AddValidationErrors(IList<IDictionary<System.Type, object>> validationErrors);
        void AddValidationError(IDictionary<System.Type, object> validationError);
        LegacyFileHeader FileHeader { get; }
        PumpInfoHeader InfoHeader { get; set; }
        IList<IDictionary<System.Type, object>> Errors { get; }
        IDictionary<ushort, List<ZaldabexLogChunk>> LogContainers { get; }
        int TherapyCount { get; }
    }
}
