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
        Day = 2,
        // Reported by a parent and not yet registered by the school: selectable for marking as absent.
        ParentPupilAbsence = 3,
        // Left early (the early-leave indicator in the absence list).
        PartMissingOriginally = 4
    }
}
