namespace SybeDor.EmployeeApp.Core.Model
{
    /// <summary>
    /// What kind of groups exist in the database
    /// </summary>
    public enum enumGroupType
    {
        Unknown = 0,
        ClassGroup = 1,
        SubjectGroup = 2,
        ContactTeacherGroup = 3,
        MixedGroup = 4,
        SfoGroup = 5,
        // A pupil's own free-time group: it has its own colour in the group list.
        PupilFreeTimeGroup = 6
    }
}
