/*
 * Carries a single int colour for a selection marker.
 */
namespace SybeDor.EmployeeApp.Droid.Models
{
    public class SelectGroupItemIndicatorViewModel
    {
        public int Color { get; set; }
    }
}
