/*
 * Server form of one parent receiver, with a flag for an app not yet activated.
 */
namespace SybeDor.EmployeeApp.Core.Data.Dto
{
    public class ParentReceiverDto
    {
        public int ParentId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool AppNotActivated { get; set; }
    }
}
