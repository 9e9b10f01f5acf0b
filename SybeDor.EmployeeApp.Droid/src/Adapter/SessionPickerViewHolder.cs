/*
 * Adds the session indicator image to the picker segment holder. The image is looked up once when
 * the holder is built; the Java-handle constructor leaves it unset.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Resource = SybeDor.EmployeeApp.Droid.Resource;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class SessionPickerViewHolder : SelectGroupViewHolder
    {
        public ImageView Indicator { get; }

        public SessionPickerViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SessionPickerViewHolder(View itemView, Action<int> onClickButton) : base(itemView, onClickButton)
        {
            Indicator = itemView.FindViewById<ImageView>(Resource.Id.Indicator);
        }

    }
}
