/*
 * Fills a grid cell for each day model with its name and date number. The selected day is drawn as
 * white text on black, and the other days as black and grey text on white. Cells are reused
 * through convertView, and Count reads the list the adapter was built with.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using System.Collections.Generic;
using SybeDor.Core.Models;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class DaysAdapter : ArrayAdapter<DayPickerModel>
    {
        readonly List<DayPickerModel> _gridItems;
        readonly Context _context;

        public DaysAdapter(Context context, List<DayPickerModel> list) : base(context, 0, list)
        {
            _gridItems = list;
            _context = context;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var v = convertView;

            if (convertView == null)
            {
                // Inflation goes through the Activity's LayoutInflater. If Context is not an
                // Activity, no view is made and null is returned without binding.
                v = (Context as Activity)?.LayoutInflater.Inflate(Resource.Layout.gridview_item, parent, false);
            }
            convertView = v;

            var gridItem = GetItem(position);
            if (convertView != null)
            {
                var tvDay = convertView.FindViewById<TextView>(Resource.Id.Name);
                var tvDate = convertView.FindViewById<TextView>(Resource.Id.Date);

                tvDay.Text = gridItem.Name;
                tvDate.Text = gridItem.Number.ToString();

                var rootLayout = convertView.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

                // Both branches set all three colours, so a reused cell never keeps the look of
                // the day it showed before.
                if (gridItem.Selected)
                {
                    tvDate.SetTextColor(Color.White);
                    tvDay.SetTextColor(Color.White);
                    rootLayout.SetBackgroundColor(new Color(ContextCompat.GetColor(_context, Resource.Color.black)));
                }
                else
                {
                    tvDate.SetTextColor(Color.Black);
                    tvDay.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.grey)));
                    rootLayout.SetBackgroundColor(new Color(ContextCompat.GetColor(_context, Resource.Color.white)));
                }
            }

            return convertView;
        }

        public override int Count => _gridItems.Count;
    }
}
