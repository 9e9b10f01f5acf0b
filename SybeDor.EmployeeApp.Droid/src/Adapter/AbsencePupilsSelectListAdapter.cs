/*
 * Adds a selection checkbox to each row of the pupil absence list. OnCreateViewHolder builds rows
 * from the select item layout and gives each holder OnCheckBoxClick, so a checkbox change is
 * written into the pupil's IsSelected flag. OnBindViewHolder runs the base binding first and then
 * reads that flag back, so a reused row shows the state of the pupil it now displays.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Views;
using Android.Widget;
using SybeDor.Common.Android.Helper;
using SybeDor.EmployeeApp.Core.Enums;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class AbsencePupilsSelectListAdapter : AbsencePupilsListAdapter
    {
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            base.OnBindViewHolder(holder, position);
            // Holders of any other type get only the base binding.
            if (!(holder is AbsencePupilSelectViewHolder absencePupilViewHolder))
            {
                return;
            }

            // Only parent-reported absences can be selected. This flag drives both the checkbox
            // visibility and whether its state is restored from the model.
            var isParentPupilAbsence = Pupils[position].AbsenceType == enumAbsenceType.ParentPupilAbsence;

            absencePupilViewHolder.CheckBox.Visibility = UiHelper.GetViewVisibilityState(isParentPupilAbsence);
            if (isParentPupilAbsence)
            {
                absencePupilViewHolder.CheckBox.Checked = Pupils[position].IsSelected;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.AbsencePupilSelectItem, parent, false);
            return new AbsencePupilSelectViewHolder(itemView, OnCheckBoxClick);
        }

        private void OnCheckBoxClick(int position, bool isChecked)
        {
            Pupils[position].IsSelected = isChecked;
        }
    }

    public class AbsencePupilSelectViewHolder : AbsencePupilViewHolder
    {
        public CheckBox CheckBox { get; }

        public AbsencePupilSelectViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer){}

        public AbsencePupilSelectViewHolder(View itemView, Action<int, bool> onCheckBoxClick) : base(itemView, null)
        {
            CheckBox = itemView.FindViewById<CheckBox>(Resource.Id.CheckBox);
            CheckBox.CheckedChange += (sender, e) =>
            {
                // LayoutPosition is read when the event fires, so the index is the row's current
                // place in the adapter, not the place it had when it was created.
                onCheckBoxClick(LayoutPosition, e.IsChecked);
            };
        }
    }
}
