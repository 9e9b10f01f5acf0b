/*
 * Carries one group member's absence data: the name, a list of documentation states, the absence
 * type and a selection flag.
 */
using System.Collections.Generic;
using SybeDor.EmployeeApp.Core.Enums;

namespace SybeDor.EmployeeApp.Core.Data.Dto
{
  public class AbsenceGroupMembersDto
  {
    public int Id { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public List<enumAbsenceDocumentation> AbsenceDocumentation { get; set; }
    public enumAbsenceType AbsenceType { get; set; }
    public bool IsSelected { get; set; }
  }

  public class HourAbsenceDto : DayAbsenceDto
  {
    public int MinutesAbsent { get; set; }
    public int SessionNumber { get; set; }
  }

  public class DayAbsenceDto
  {
    public string Comment { get; set; }
    public enumAbsenceDocumentation AbsenceDocumentation { get; set; }
  }

  public class SchoolDayStartEndTimeDto
  {
    public long SchoolDayStartTime { get; set; }
    public long SchoolDayEndTime { get; set; }
  }
}
