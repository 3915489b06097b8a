/*
 * Patient and therapy record: personal details, remarks, a date held as a string, the therapy
 * number, the serial number and the pump type.
 */
using System;

namespace ThopEasyPlus.DataModel
{
    public interface ITherapyData
    {
        string FirstName { get; set; }
        string LastName { get; set; }
        DateTime? DateOfBirth { get; set; }
        GenderType Sex { get; set; }
        string Remarks { get; set; }
        string Date { get; set; }
        uint TherapyNumber { get; set; }
        string SerialNumber { get; set; }
        
        // Thopaz or Thopaz+ therapy
        TherapyLogAndPmpFileHandling.PumpType TherapyType { get; set; }
    }
}
