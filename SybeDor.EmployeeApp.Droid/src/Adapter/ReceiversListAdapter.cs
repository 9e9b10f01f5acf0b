/*
 * Shows who received a group message and whether each recipient has read it. Each card gets the
 * receiver's full name and a status line. The status is the read date in the brand color, or a
 * localized unseen label in the alert background color. Colors are resolved against the Activity
 * passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDorResource = SybeDor.Translations.AppResources;
using BRAVITIXAndroidResources = SybeDor.EmployeeApp.Droid.Resource.Color;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class ReceiversListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// This field is public and mutable so callers can replace the list. ItemCount reads it on
        /// every call, so it must not be null.
        /// </summary>
        public List<GroupMessageReceiverDto> Receivers;
        public override int ItemCount => Receivers.Count;

        private readonly Android.App.Activity _context;

        public ReceiversListAdapter(List<GroupMessageReceiverDto> receivers, Android.App.Activity context)
        {
            Receivers = receivers;
            _context = context;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is ReceiversListViewHolder viewHolder))
            {
                return;
            }
            // ElementAtOrDefault returns null for a position past the end of the list. A null
            // entry is also skipped, and in that case the card's views are not written.
            var receiver = Receivers.ElementAtOrDefault(position);
            if (receiver == null)
            {
                return;
            }

            // A null or empty MessageReadDate counts as unread. For example, null selects
            // device_alert_background and the Message_Unseen text, while "12.03 10:15" is shown
            // verbatim in primary_brand_color.
            var readDateColorResource = string.IsNullOrEmpty(receiver.MessageReadDate)
                ? BRAVITIXAndroidResources.device_alert_background
                : BRAVITIXAndroidResources.primary_brand_color;

            var color = ContextCompat.GetColor(_context, readDateColorResource);

            viewHolder.ReadDateTextView.Text = string.IsNullOrEmpty(receiver.MessageReadDate) 
                ? SybeDorResource.Message_Unseen 
                : receiver.MessageReadDate;
            // GetColor returns a packed ARGB int, which is wrapped in Color so SetTextColor can
            // take it.
            viewHolder.ReadDateTextView.SetTextColor(new Color(color));
            viewHolder.ReceiverFullNameTextView.Text = receiver.ReceiverFullName;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.card_seen_message, parent, false);
            var viewHolder = new ReceiversListViewHolder(view);

            return viewHolder;
        }
    }

    public class ReceiversListViewHolder : RecyclerView.ViewHolder
    {
        public TextView ReceiverFullNameTextView { get; set; }
        public TextView ReadDateTextView { get; set; }

        public ReceiversListViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ReceiversListViewHolder(View itemView) : base(itemView)
        {
            ReceiverFullNameTextView = itemView.FindViewById<TextView>(Resource.Id.Name);
            ReadDateTextView = itemView.FindViewById<TextView>(Resource.Id.ReadDate);
        }
    }
}
