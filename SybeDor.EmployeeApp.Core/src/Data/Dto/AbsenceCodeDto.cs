/*
 * Describes one absence code, with a flag marking standard codes.
 */
namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class AbsenceCodeDto
    {
        public int CodeType { get; set; }
        public string Name { get; set; }
        public bool IsStandard { get; set; }
    }
}
