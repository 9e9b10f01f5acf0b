namespace SybeDor.EmployeeApp.Core.Enums
{
    /// <summary>
    /// Used by API to determine result status of save-operation.
    /// </summary>
    public enum enumAbsenceOperationStatus
    {
        None = 0,
        OutsideSchoolSchedule = 1,
        OutsideSchoolYear = 2,
        NoAbsenceFound = 3
    }
}
