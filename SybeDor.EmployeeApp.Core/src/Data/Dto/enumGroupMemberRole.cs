/*
 * Roles a group member can hold; numbering starts at one, so zero names none.
 */
namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public enum enumGroupMemberRole
    {
        Pupil = 1,
        Employee = 2,
        Parent = 3,
        Responsible = 4,
    }
}
