/*
 * Plain data holder for one selectable list row. Nothing here keeps IsSelected unique across rows,
 * and Value is untyped, so readers must cast it.
 */
namespace SybeDor.EmployeeApp.Droid.Models
{
    /// <summary>
    /// View Model for basic <see cref="AndroidX.RecyclerView.Widget.RecyclerView"/> Item, you are able to set value, title and isSelected
    /// @Title <see cref="string"/> Title to be displayed in the title of item
    /// @IsSelected <see cref="bool"/> if the item is selected
    /// @Value <see cref="object"/> raw value of item
    /// </summary>
    public class PickerItemViewModel
    {
        public string Title { get; set; }
        public bool IsSelected { get; set; }
        public object Value { get; set; }
    }
}
