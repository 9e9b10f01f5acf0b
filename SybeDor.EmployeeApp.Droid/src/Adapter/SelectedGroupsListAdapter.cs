/*
 * Shows the groups already chosen as receivers, each with its name and a line such as "N" followed
 * by the translated receivers label. The adapter keeps the caller's list by reference and never
 * calls NotifyDataSetChanged itself, so the caller must notify after changing the list. A tap
 * passes the row's current position to the callback given to the constructor.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using SybeDor.EmployeeApp.Core.Model;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class SelectedGroupsListAdapter : RecyclerView.Adapter
    {
        private readonly List<GroupSelectionViewModel> _selectedGroups;
        private readonly Action<int> _selectedGroupsListViewOnItemClick;
        
        public SelectedGroupsListAdapter(List<GroupSelectionViewModel> list, Action<int> selectedGroupsListViewOnItemClick)
        {
            _selectedGroups = list;
            _selectedGroupsListViewOnItemClick = selectedGroupsListViewOnItemClick;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder h, int position)
        {
            // A holder of any other type is skipped, and the row is left unbound.
            var viewHolder = h as SelectedGroupsViewHolder;
            var selectedGroup = _selectedGroups[position];
            if (viewHolder != null)
            {
                viewHolder.GroupNameTextView.Text = selectedGroup.GroupName;
                // For example, a SelectedReceiversCount of 4 shows "4 " followed by the translated
                // receivers label.
                viewHolder.ReceiversCountTextView.Text = $"{selectedGroup.SelectedReceiversCount} {AppResources.Common_Receivers}";
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_send_to_group_container, parent, false);
            return new SelectedGroupsViewHolder(itemView, _selectedGroupsListViewOnItemClick);
        }

        public override int ItemCount => _selectedGroups.Count;
    }
    
    public class SelectedGroupsViewHolder : RecyclerView.ViewHolder
    {
        public TextView GroupNameTextView { get; set; }
        public TextView ReceiversCountTextView { get; set; }
        
        /// <summary>
        /// Constructor for wrapping an existing Java peer; it looks up no views, so both text views
        /// stay null.
        /// </summary>
        public SelectedGroupsViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SelectedGroupsViewHolder(View itemView, Action<int> selectedGroupsListViewOnItemClick) : base(itemView)
        {
            GroupNameTextView = itemView.FindViewById<TextView>(Resource.Id.lblListHeader);
            ReceiversCountTextView = itemView.FindViewById<TextView>(Resource.Id.tvPupilParentCount);

            itemView.Click += (sender, args) =>
            {
                // Only the position is passed, read when the click happens, so the caller maps it
                // to an item in its own list.
                selectedGroupsListViewOnItemClick?.Invoke(LayoutPosition);
            };
        }
    }
}
