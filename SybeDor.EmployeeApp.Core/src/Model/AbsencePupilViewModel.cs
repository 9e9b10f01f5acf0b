/*
 * Turns an absence group member DTO into a selectable row for a pupil list. The row holds the
 * member's id, a display name, documentation types and absence type. The parameterless constructor
 * leaves every property at its default, and IsSelected starts false.
 */
using System.Collections.Generic;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;

namespace SybeDor.EmployeeApp.Core.Model
{
    public class AbsencePupilViewModel
    {
        public int Id { get; set; }
        public string FullName { get; set; }
        public bool IsSelected { get; set; } = false;        
        public List<enumAbsenceDocumentation> AbsenceDocumentationTypes { get; set; }

        public enumAbsenceType AbsenceType { get; set; }
        
        public AbsencePupilViewModel() {}

        public AbsencePupilViewModel(AbsenceGroupMembersDto groupMember)
        {
            Id = groupMember.Id;
            // The name is shown last name first, separated by one space, so LastName "A" and
            // FirstName "B" give "A B".
            FullName = groupMember.LastName + " " + groupMember.FirstName;
            // The list reference is assigned directly, so the view model and the DTO share one
            // list instance.
            AbsenceDocumentationTypes = groupMember.AbsenceDocumentation;
            AbsenceType = groupMember.AbsenceType;
        }        
    }
}
