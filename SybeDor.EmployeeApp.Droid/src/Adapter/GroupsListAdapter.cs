/*
 * Lists groups by name, each with a coloured strip that shows its group type. GetView reuses the
 * recycled row when one is given and otherwise inflates item_read_message_index.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using System.Collections.Generic;
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class GroupsListAdapter : ArrayAdapter<GroupSelectionViewModel>
    {
        readonly IList<GroupSelectionViewModel> _groups;

        public GroupsListAdapter(Context context, IList<GroupSelectionViewModel> list) : base(context, 0, list)
        {
            _groups = list;
        }

        public override int Count => _groups.Count;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Inflating a new row goes through the Activity's LayoutInflater, so when Context is
            // not an Activity no view is created.
            var view = convertView ?? (Context as Activity)?.LayoutInflater.Inflate(Resource.Layout.item_read_message_index, parent, false);
            var group = GetItem(position);
            var tvGroupName = view.FindViewById<TextView>(Resource.Id.lblListHeader);
            var colorView = view.FindViewById<RelativeLayout>(Resource.Id.colorView);
            // The background colour is set on every bind, so a recycled row never keeps the
            // previous group's colour.
            colorView.SetBackgroundColor(GetColorByGroupType(group.GroupType));
            tvGroupName.Text = group.GroupName;

            return view;
        }

        /// <summary>
        /// Maps each group type to a colour resource. MixedGroup and any value not listed share
        /// customGroupColor. ContextCompat.GetColor turns the resource into an ARGB int, which
        /// Color wraps.
        /// </summary>
        Color GetColorByGroupType(enumGroupType groupGroupType)
        {
            switch (groupGroupType)
            {
                case enumGroupType.MixedGroup:
                    return new Color(ContextCompat.GetColor(Context, Resource.Color.customGroupColor));
                case enumGroupType.ClassGroup:
                    return new Color(ContextCompat.GetColor(Context, Resource.Color.schoolClassGroupColor));
                case enumGroupType.SfoGroup:
                    return new Color(ContextCompat.GetColor(Context, Resource.Color.schoolFreeTimeGroupColor));
                case enumGroupType.SubjectGroup:
                    return new Color(ContextCompat.GetColor(Context, Resource.Color.schoolCourseGroupColor));
                case enumGroupType.PupilFreeTimeGroup:
                    return new Color(ContextCompat.GetColor(Context, Resource.Color.pupilFreeTimeGroupColor));
                default:
                    return new Color(ContextCompat.GetColor(Context, Resource.Color.customGroupColor));
            }
        }
    }
}
