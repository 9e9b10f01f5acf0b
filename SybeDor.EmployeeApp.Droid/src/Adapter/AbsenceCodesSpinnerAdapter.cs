/*
 * Supplies absence codes to an Android spinner. It inflates one layout for the closed spinner and
 * another for each drop-down row, then writes the code's Name into the standard text1 view of
 * whichever layout was inflated. GetValue lets callers read back the code at a given position.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using SybeDor.EmployeeApp.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
	public class AbsenceCodesSpinnerAdapter : ArrayAdapter<AbsenceCodeDto>
	{
		public AbsenceCodesSpinnerAdapter(Context context, List<AbsenceCodeDto> list) : base(context, 0, list)
		{
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A new view is inflated on every call. If the adapter's context is not an Activity,
			// the null-conditional leaves view null. SetName then skips it, and the null view is
			// returned as is.
			var view = (Context as Activity)?.LayoutInflater.Inflate(SybeDor.EmployeeApp.Droid.Resource.Layout.AbsenceType, parent, false);

			SetName(position, view);

			return view;
		}

		public override View GetDropDownView(int position, View convertView, ViewGroup parent)
		{
			var view = (Context as Activity)?.LayoutInflater.Inflate(SybeDor.EmployeeApp.Droid.Resource.Layout.AbsenceTypeSelected, parent, false);

			SetName(position, view);

			return view;
		}

		public AbsenceCodeDto GetValue(int position)
		{
			return GetItem(position);
		}

		private void SetName(int position, View view)
		{
            if(view == null)
            {
                return;
            }

			var item = GetItem(position);

			var title = view.FindViewById<TextView>(Android.Resource.Id.Text1);
			title.Text = item.Name;
		}
    }
}
