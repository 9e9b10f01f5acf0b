/*
 * Holds two ArrayAdapters. SchoolListAdapter shows each school's name with one combined unread
 * counter. PassCodeAdapter fills a grid of pass-code keys from strings, and in some modes blanks
 * out a single cell given by position.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using SybeDor.EmployeeApp.Core.Model;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class SchoolListAdapter : ArrayAdapter<SchoolModel>
    {
        readonly IList<SchoolModel> _schools;

        public SchoolListAdapter(Context context, IList<SchoolModel> list) : base(context, 0, list)
        {
            _schools = list;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is reused, so the counter's visibility is set on every bind below.
            convertView = convertView ?? (Context as Activity).LayoutInflater.Inflate(Resource.Layout.school_selection_row_layout, parent, false);
            var school = GetItem(position);
            var txtSchoolName = convertView.FindViewById<TextView>(Resource.Id.tvSchool);
            txtSchoolName.Text = school.Name;
            SetNotificationsCount(convertView, school);

            return convertView;
        }

        void SetNotificationsCount(View convertView, SchoolModel item)
        {
            var unreadCounteView = convertView.FindViewById<TextView>(Resource.Id.tvMessageCounter);
            // For example, 2 unread messages, 1 unread notification and 0 unread group messages
            // show "3"; a total of zero hides the counter.
            var sum = item.UnreadMessagesCount + item.UnreadNotificationsCount + item.UnreadGroupMessagesCount;
            if (sum > 0)
            {
                unreadCounteView.Text = sum.ToString();
                unreadCounteView.Visibility = ViewStates.Visible;
            }
            else
            {
                unreadCounteView.Visibility = ViewStates.Invisible;
            }
        }

        public override int Count => _schools.Count;
    }

    /// <summary>
    /// Fills the pass-code keypad grid, one string per cell.
    /// </summary>
    public class PassCodeAdapter : ArrayAdapter<string>
    {
        readonly List<string> _gridItems;
        /// <summary>
        /// Item1 is the view status and Item2 is the grid position of the cell to blank out.
        /// </summary>
        readonly Tuple<SybeDor.Core.Enums.enumPassCodeViewStatus, int> _passCodeActivityInfo;
        readonly bool _isFirstTime;


        public PassCodeAdapter(Context context, List<string> list, Tuple<SybeDor.Core.Enums.enumPassCodeViewStatus, int> passCodeInfo, bool isFirstTime = false)
            : base(context, 0, list)
        {
            _gridItems = list;
            _passCodeActivityInfo = passCodeInfo;
            _isFirstTime = isFirstTime;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            convertView = convertView ?? (Context as Activity).LayoutInflater.Inflate(Resource.Layout.asccess_pass_code_row_layout, parent, false);
            var number = GetItem(position);
            // Reset to visible first, because a recycled cell may have been the hidden one.
            convertView.Visibility = ViewStates.Visible;

            // The cell at Item2 is blanked only after app launch or on first use. For example,
            // with Item2 = 9 the tenth cell is made invisible and its text is left unset.
            if (_passCodeActivityInfo.Item1 == SybeDor.Core.Enums.enumPassCodeViewStatus.AfterAppLaunch || _isFirstTime)
            {
                if (_passCodeActivityInfo.Item2 == position)
                {
                    convertView.Visibility = ViewStates.Invisible;
                    return convertView;
                }
            }

            var txtNumber = convertView.FindViewById<TextView>(Resource.Id.textView1);
            txtNumber.Text = number;
            
            return convertView;
        }

        public override int Count => _gridItems.Count;

    }
}
