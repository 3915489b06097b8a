/*
 * Wraps a single settable DateTime timestamp in a reference type.
 */
using System;
namespace ThopEasyPlus.DataModel
{
    public class MeasurementTime
    {
        public DateTime TimeStamp{ get; set;} 
    }
}
