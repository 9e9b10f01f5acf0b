using System;

namespace SybeDor.EmployeeApp.Core.Enums
{
    /// <summary>
    /// Type of absence being reported.
    /// Hour = minutes
    /// Day = School day (determined by size of school year)
    /// </summary>
    public enum enumAbsenceType
    {
        None = 0,
        Hour = 1,
        Day = 2
    }
}
