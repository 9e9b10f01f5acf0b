/*
 * Picker row that also carries a coloured indicator; Indicator stays null unless a caller sets it.
 */
namespace SybeDor.EmployeeApp.Droid.Models
{
    /// <summary>
    /// Inherits from PickerItemViewModel, contains Indicator additional field
    /// @Indicator <see cref="SelectGroupItemIndicatorViewModel"/> Color of marker
    /// </summary>
    public class SessionPickerItemViewModel : PickerItemViewModel
    {
        public SelectGroupItemIndicatorViewModel Indicator { get; set; }
    }
}
