/*
 * Feeds plain strings to a spinner. The closed spinner uses the row_spinner layout and the open
 * list uses row_spinner_dropdown_list, and both are filled the same way by writing the string into
 * the view with Android's built-in text1 id.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class MunicipalitySpinnerAdapter : ArrayAdapter<string>
    {
        readonly IList<string> _municipalityList;

        public MunicipalitySpinnerAdapter(Context context, IList<string> list) : base(context, 0, list)
        {
            _municipalityList = list;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            // A recycled view is reused as it is; a new one is inflated only when none is given.
            if (convertView == null)
                view = (Context as Activity)?.LayoutInflater.Inflate(Resource.Layout.row_spinner, parent, false);
            
            SetMunicipalityName(position, view);

            return view;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            if (convertView == null)
                view = (Context as Activity)?.LayoutInflater.Inflate(Resource.Layout.row_spinner_dropdown_list, parent, false);

            SetMunicipalityName(position, view);

            return view;
        }

        /// <summary>
        /// Reads straight from the list passed in; a position outside it throws.
        /// </summary>
        public string GetValue(int position)
        {
            return _municipalityList[position];
        }

        void SetMunicipalityName(int position, View view)
        {
            // The view is null only when inflation was skipped because Context is not an Activity;
            // in that case nothing is set.
            if (view != null)
            {
                var municipality = GetItem(position);
                view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = municipality;
            }
        }
    }
}
