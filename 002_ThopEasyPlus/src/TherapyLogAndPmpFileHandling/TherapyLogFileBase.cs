using System;
using System.Collections.Generic;

namespace ThopEasyPlus.TherapyLogAndPmpFileHandling
{
    /// <summary>
    /// The chunks of one therapy log file in file order, with the validation errors found in them.
    /// </summary>
    public abstract class TherapyLogFileBase
    {
        private readonly List<ZaldabexLogChunk> logContainer = new List<ZaldabexLogChunk>();

        private readonly IList<IDictionary<Type, object>> errors = new List<IDictionary<Type, object>>();

        public string SerialNumber { get; set; }

        /// <summary>
        /// The therapy id of the chunks read.
        /// </summary>
        public uint TherapyNumber { get; private set; }

        public List<ZaldabexLogChunk> LogContainer
        {
            get { return logContainer; }
        }

        public void AddLogChunk(ZaldabexLogChunk logChunk)
        {
            TherapyNumber = logChunk.Header.TherapyId;
            logContainer.Add(logChunk);
        }

        public void AddValidationErrors(IList<IDictionary<Type, object>> validationErrors)
        {
            foreach (var validationError in validationErrors)
            {
                AddValidationError(validationError);
            }
        }

        public void AddValidationError(IDictionary<Type, object> validationError)
        {
            errors.Add(validationError);
        }

        public int GetErrorCount()
        {
            return errors.Count;
        }
    }
}
