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
