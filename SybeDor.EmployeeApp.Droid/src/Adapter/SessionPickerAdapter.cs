/*
 * Extends the segmented picker with an indicator image per session and a Hybrid selection mode.
 * Binding first applies the base appearance. It then shows the indicator, tinted with the item's
 * indicator color, only on unselected items that have one. Hybrid clicks are handled here, and
 * other modes defer to the base handler. Afterwards listeners also receive the session-specific
 * callback with the tapped item and the selected sessions.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using SybeDor.EmployeeApp.Droid.Enums;
using SybeDor.EmployeeApp.Droid.Interfaces;
using SybeDor.EmployeeApp.Droid.Models;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class SessionPickerAdapter : SelectGroupAdapter
    {
        /// <summary>
        /// The items are copied into a new list typed as the base class. Later changes to the
        /// caller's list are not seen, while the item objects themselves are shared with the
        /// caller.
        /// </summary>
        public SessionPickerAdapter(int fragmentId, List<SessionPickerItemViewModel> items, List<IPickerListener> listeners, enumPickerType pickerType) :
            base(fragmentId, items.Select(x => (PickerItemViewModel) x).ToList(), listeners, pickerType)
        {
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);

            if (!(holder is SessionPickerViewHolder viewHolder))
            {
                return;
            }

            // This cast holds because every item entered through the constructor as a
            // SessionPickerItemViewModel.
            var item = (SessionPickerItemViewModel) Items[position];

            if (item.IsSelected)
            {
                viewHolder.Indicator.Visibility = ViewStates.Gone;
            }
            else
            {
                if (item.Indicator == null)
                {
                    viewHolder.Indicator.Visibility = ViewStates.Gone;
                }
                else
                {
                    viewHolder.Indicator.Visibility = ViewStates.Visible;

                    viewHolder.SetBackgroundColor(viewHolder.Indicator.Drawable, item.Indicator.Color);
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            Parent = parent;
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_session_picker, parent, false);
            var viewHolder = new SessionPickerViewHolder(view, OnClickButton);

            return viewHolder;
        }

        protected override void OnClickButton(int position)
        {
            var item = (SessionPickerItemViewModel) Items[position];

            if (PickerType == enumPickerType.Hybrid)
            {
                HandleHybridPicker(item);
            }
            else
            {
                // In non-Hybrid modes the base handler already calls OnPickerButtonClicked on each
                // listener. The session callback below follows it, so each listener is called
                // twice for one tap.
                base.OnClickButton(position);
            }

            var selectedItems = Items.Where(x => x.IsSelected).Select(x => (SessionPickerItemViewModel)x)
                .ToList();

            Listeners.ForEach(x => x.OnSessionPickerButtonClicked(FragmentId, item, selectedItems));
        }

        private void HandleHybridPicker(SessionPickerItemViewModel item)
        {
            // Tapping an item without an indicator clears only the selected items that have
            // indicators, so several plain items can stay selected together. Tapping an item with
            // an indicator clears every selection, including its own.
            if (item.Indicator == null)
            {
                Items.Where(x => x.IsSelected && ((SessionPickerItemViewModel) x).Indicator != null)
                    .ToList()
                    .ForEach(x => x.IsSelected = false);
            }
            else
            {
                Items.Where(x => x.IsSelected)
                    .ToList()
                    .ForEach(x => x.IsSelected = false);
            }

            // Traced through both cases. An indicator item was just cleared, so it always becomes
            // selected. A plain item keeps its prior state, so tapping an already selected plain
            // item deselects it.
            item.IsSelected = !item.IsSelected;

            NotifyDataSetChanged();
        }
    }
}
