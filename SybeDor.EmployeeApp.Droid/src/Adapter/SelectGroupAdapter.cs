/*
 * Drives a horizontal segmented picker. The items share the parent's measured width equally, the
 * first and last items get rounded-corner backgrounds, and selected items are drawn highlighted. A
 * tap travels through the view holder to OnClickButton. That method updates IsSelected according
 * to the picker type: Multiple toggles, any other type selects exclusively. It then refreshes the
 * affected rows and notifies every listener with the tapped item and all selected items.
 * Subclasses reuse the stored parent and fields and can override the click handling.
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
    public class SelectGroupAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// This is captured in OnCreateViewHolder, which runs before any bind, so it is available
        /// when item widths are computed.
        /// </summary>
        protected ViewGroup Parent;
        
        protected readonly List<PickerItemViewModel> Items;
        protected readonly enumPickerType PickerType;
        protected readonly List<IPickerListener> Listeners;
        protected readonly int FragmentId;

        public override int ItemCount => Items.Count;

        public SelectGroupAdapter(int fragmentId, List<PickerItemViewModel> items, List<IPickerListener> listeners, enumPickerType pickerType)
        {
            Items = items;
            Listeners = listeners;
            PickerType = pickerType;
            FragmentId = fragmentId;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is SelectGroupViewHolder viewHolder))
            {
                return;
            }

            // Each item takes an equal share of the width. For example, a 600-pixel parent with 3
            // items gives 200 pixels each; with 7 items each gets 85, because integer division
            // drops the remainder.
            viewHolder.Item.LayoutParameters.Width = Parent.MeasuredWidth / ItemCount;
            viewHolder.SetBackgroundAppearance(position, ItemCount);

            var item = Items[position];
            viewHolder.ItemTitle.Text = item.Title;

            if (item.IsSelected)
            {
                viewHolder.SetSelectedAppearance();
            }
            else
            {
                viewHolder.SetDeselectedAppearance();
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            Parent = parent;
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_session, parent, false);
            var viewHolder = new SelectGroupViewHolder(view, OnClickButton);

            return viewHolder;
        }

        protected virtual void OnClickButton(int position)
        {
            if (PickerType == enumPickerType.Multiple)
            {
                HandleMultiSelect(position);
            }
            else
            {
                HandleSingleSelect(Items[position]);
            }

            var selectedItems = Items.Where(x => x.IsSelected)
                .ToList();

            // Listeners run after the selection has been updated, so selectedItems already
            // includes the effect of this tap.
            Listeners.ForEach(x => x.OnPickerButtonClicked(FragmentId, Items[position], selectedItems));
        }

        private void HandleMultiSelect(int position)
        {
            var item = Items[position];

            item.IsSelected = !item.IsSelected;

            NotifyItemChanged(position);
        }

        private void HandleSingleSelect(PickerItemViewModel item)
        {
            // Tapping the item that is already selected in single mode changes nothing, so a tap
            // can never clear the selection. Listeners are still notified.
            if(item.IsSelected)
            {
                return;
            }

            Items.ForEach(x => x.IsSelected = false);

            // The item was unselected when this point is reached, so after the reset above this
            // always sets it to true.
            item.IsSelected = !item.IsSelected;

            // The whole list is redrawn because any row may have just lost its selection.
            NotifyDataSetChanged();
        }
    }
}
