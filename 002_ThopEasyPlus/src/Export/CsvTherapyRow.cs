/*
 * Plain patient row: first and last name, an optional birth date, sex and remarks, with no
 * behaviour of its own.
 */
using System;

namespace ThopEasyPlus.Export
{
    public class CsvTherapyRow
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public GenderType Sex { get; set; }

        public string Remarks { get; set; }
    }
}
