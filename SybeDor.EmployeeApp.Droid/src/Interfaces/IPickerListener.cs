/*
 * Callback contract for pickers: each method passes the fragment id, the item just clicked and the
 * list of selected items, either as plain picker items or as session picker items.
 */
using System.Collections.Generic;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Models;

namespace SybeDor.EmployeeApp.Droid.Interfaces
{
    public interface IPickerListener
    {
        void OnPickerButtonClicked(int fragmentId, PickerItemViewModel clickedItem, List<PickerItemViewModel> selectedItems);
        void OnSessionPickerButtonClicked(int fragmentId, SessionPickerItemViewModel clickedItem, List<SessionPickerItemViewModel> selectedItems);
    }
}
