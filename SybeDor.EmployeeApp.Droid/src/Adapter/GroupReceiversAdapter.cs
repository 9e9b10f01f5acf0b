/*
 * Drives an expandable list for choosing message receivers. Each group row is a member and each
 * child row is one of that member's parents. The switches write IsSelected straight into the view
 * models the caller passed in, then call the updateNumbers callback so the owner can recount. A
 * pupil with parents has no switch of its own; the group row summarises how many parents are
 * selected and the parents are chosen as children. The role label is hidden when every member is a
 * pupil.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class GroupReceiversAdapter : BaseExpandableListAdapter
    {
        readonly Context _context;
        /// <summary>
        /// The caller's list is used directly, so selection changes made here are visible to the
        /// caller without any copying.
        /// </summary>
        readonly List<GroupReceiverViewModel> _groupReceivers;
        readonly Action _updateNumbers;
        /// <summary>
        /// Worked out once in the constructor and not updated if the list changes later. For an
        /// empty list, All returns true.
        /// </summary>
        bool _onlyPupils;

        public GroupReceiversAdapter(Context context, List<GroupReceiverViewModel> groupReceivers, Action updateNumbers)
        {
            _context = context;
            _groupReceivers = groupReceivers;
            _updateNumbers = updateNumbers;
            _onlyPupils = _groupReceivers.All(x => x.MemberRole == enumGroupMemberRole.Pupil);
        }

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
        {
            // Returns the parent's id, not the parent view model.
            return _groupReceivers[groupPosition].Parents[childPosition].ParentId;
        }

        public override long GetChildId(int groupPosition, int childPosition)
        {
            // Ids are just positions, which matches HasStableIds returning false.
            return childPosition;
        }

        public override int GetChildrenCount(int groupPosition)
        {
            return _groupReceivers[groupPosition].Parents.Count;
        }

        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            // A new view is inflated on every call and convertView is ignored. As a result, each
            // rendered row attaches exactly one CheckedChange handler to its own switch.
            convertView = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.item_send_to_selection_child, null);
            var tvFullName = convertView.FindViewById<TextView>(Resource.Id.tvFullName);
            var ivPushNotification = convertView.FindViewById<ImageView>(Resource.Id.ivPushNotification);
            var sw = convertView.FindViewById<Switch>(Resource.Id.chbSelectMember);
            // ElementAtOrDefault turns an out-of-range position into an empty row instead of an
            // exception.
            var member = _groupReceivers.ElementAtOrDefault(groupPosition);
            var pupilParent = member?.Parents.ElementAtOrDefault(childPosition);
            if (pupilParent == null)
            {
                return convertView;
            }
            tvFullName.Text = $"{pupilParent.LastName}, {pupilParent.FirstName}";
            ivPushNotification.Visibility = pupilParent.AppNotActivated ? ViewStates.Visible : ViewStates.Gone;
            // The initial state is set before the handler is attached, so loading the row does not
            // count as a user change.
            sw.Checked = pupilParent.IsSelected;
            sw.CheckedChange += (sender, args) =>
            {
                var isSelected = ((Switch)sender).Checked;
                pupilParent.IsSelected = isSelected;
                // Lets the owner recompute its totals after each toggle.
                _updateNumbers?.Invoke();
            };
            return convertView;
        }

        public override Java.Lang.Object GetGroup(int groupPosition)
        {
            return _groupReceivers[groupPosition].MemberId;
        }

        public override long GetGroupId(int groupPosition)
        {
            return groupPosition;
        }

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            convertView = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.item_send_to_selection, null);
            var tvGroupName = convertView.FindViewById<TextView>(Resource.Id.lblListHeader);
            var tvPupilParentCount = convertView.FindViewById<TextView>(Resource.Id.tvPupilParentCount);
            var ivPushNotification = convertView.FindViewById<ImageView>(Resource.Id.ivPushNotification);
            var ivExpandGroupArrow = convertView.FindViewById<ImageView>(Resource.Id.ivExpandGroupArrow);
            var statusCircle = convertView.FindViewById<TextView>(Resource.Id.tvStatusCircle);
            var chbSelectAll = convertView.FindViewById<Switch>(Resource.Id.chbSelectAll);
            var tvMemberRoleString = convertView.FindViewById<TextView>(Resource.Id.tvMemberRoleString);
            // These start hidden; only the pupil-with-parents branch below shows them.
            ivExpandGroupArrow.Visibility = ViewStates.Invisible;
            tvPupilParentCount.Visibility = ViewStates.Invisible;
            ivPushNotification.Visibility = ViewStates.Invisible;
            var member = _groupReceivers[groupPosition];
            tvGroupName.Text = $"{member.LastName}, {member.FirstName}";
            // When roles are mixed, a role string R is shown as "(R)"; when every member is a
            // pupil it is left blank.
            tvMemberRoleString.Text = _onlyPupils ? "" : "(" + member.MemberRoleString + ")";
            // A pupil with at least one parent becomes a summary row with no switch of its own;
            // every other member is selected directly.
            if (member.MemberRole == enumGroupMemberRole.Pupil && member.Parents.Any())
            {
                // For example, with 3 parents of which 2 are selected, the count shows "(2)". With
                // none selected, GetPupilParentsCount returns an empty string.
                var parentsSelectedCount = member.Parents.Count(x => x.IsSelected);
                tvPupilParentCount.Text = GetPupilParentsCount(parentsSelectedCount);
                tvPupilParentCount.Visibility = ViewStates.Visible;
                var notActivatedCount = member.Parents.Count(x => x.AppNotActivated);
                // The push-notification icon shows only while the group is collapsed and at least
                // one parent has AppNotActivated; when expanded, each child row shows its own icon
                // instead.
                ivPushNotification.Visibility = notActivatedCount <= 0 || isExpanded ? ViewStates.Invisible : ViewStates.Visible;
                ivExpandGroupArrow.Visibility = member.Parents.Count == 0 ? ViewStates.Invisible : ViewStates.Visible;
                ivExpandGroupArrow.SetImageDrawable(isExpanded
                    ? ContextCompat.GetDrawable(_context, Resource.Drawable.ic_arrow_down)
                    : ContextCompat.GetDrawable(_context, Resource.Drawable.ic_arrow_right));
                // The circle is filled as soon as any one parent is selected.
                SetStatusCircle(parentsSelectedCount > 0, statusCircle);
                chbSelectAll.Visibility = ViewStates.Invisible;
                tvMemberRoleString.Visibility = ViewStates.Gone;
            }
            else
            {
                var chbSelectAllMember = convertView.FindViewById<Switch>(Resource.Id.chbSelectAll);
                chbSelectAllMember.Checked = member.IsSelected;
                chbSelectAllMember.Visibility = ViewStates.Visible;
                SetStatusCircle(member.IsSelected, statusCircle);
                // The handler belongs to this freshly inflated view, so it runs for this member
                // only.
                chbSelectAllMember.CheckedChange += (sender, args) =>
                {
                    var isSelected = ((Switch)sender).Checked;
                    member.IsSelected = isSelected;
                    // The circle is refreshed at once, without waiting for the list to rebind.
                    SetStatusCircle(member.IsSelected, statusCircle);
                    _updateNumbers?.Invoke();
                };
            }
            return convertView;
        }

        public void SetStatusCircle(bool isSelected, TextView statusCircle)
        {
            if (isSelected)
                statusCircle.SetBackgroundResource(Resource.Drawable.status_circle_selected);
            else
                statusCircle.SetBackgroundResource(Resource.Drawable.status_circle_unselected);
        }

        /// <summary>
        /// Returns an empty string for a count of zero or less, so the count label shows nothing.
        /// </summary>
        static string GetPupilParentsCount(int parentsCount)
        {
            return parentsCount > 0 ? $"({parentsCount})" : string.Empty;
        }

        public override bool IsChildSelectable(int groupPosition, int childPosition)
        {
            // A group with no parents has no children at all, so this is true for every child the
            // list can actually ask about.
            return _groupReceivers[groupPosition].Parents.Count > 0;
        }

        public override int GroupCount
        {
            get { return _groupReceivers.Count; }
        }

        public override bool HasStableIds
        {
            get { return false; }
        }
    }
}
