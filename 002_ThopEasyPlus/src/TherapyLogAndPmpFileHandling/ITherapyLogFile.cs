/*
 * Contract for a single therapy log file, which holds its chunks in one list with a therapy
 * number, file version and pump type, and counts its validation errors through GetErrorCount.
 */
using System;
using System.Collections.Generic;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    public interface ITherapyLogFile
    {
        string SerialNumber { get; set; }
        UInt32 TherapyNumber { get; }
        List<ZaldabexLogChunk> LogContainer { get; }
        void AddLogChunk(ZaldabexLogChunk logChunk);
        void AddValidationErrors(IList<IDictionary<System.Type, object>> validationErrors);
        void AddValidationError(IDictionary<System.Type, object> validationError);
        PumpType Pump { get; }
        UInt32 FileVersion { get; }
        int GetErrorCount();
    }
}
