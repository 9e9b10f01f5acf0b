/*
 * Lists notifications with title, sent date, body text and unread counter. The date uses the
 * shared message-list format and the HTML body goes through FromHtml. Unread items get a bold
 * title and a visible counter, and read items get a normal title with the counter hidden.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class NotificationsListAdapter : ArrayAdapter<MessageViewModel>
    {
        readonly IList<MessageViewModel> _notifications;

        public NotificationsListAdapter(Context context, IList<MessageViewModel> list) : base(context, 0, list)
        {
            _notifications = list;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is reused, so every property that differs between items is set again
            // below.
            var view = convertView ?? (Context as Activity)?.LayoutInflater.Inflate(Resource.Layout.item_article, parent, false);
            var notification = GetItem(position);
            var tvTitle = view.FindViewById<TextView>(Resource.Id.tvArticleTitle);
            var tvCounter = view.FindViewById<TextView>(Resource.Id.tvArticleCounter);
            var tvContent = view.FindViewById<TextView>(Resource.Id.tvArticleContent);
            var tvDate = view.FindViewById<TextView>(Resource.Id.tvArticleDate);

            tvTitle.Text = notification.MessageTitle;
            tvDate.Text = notification.MessageSentDate.ToString(Globals.MessageListDateFormat);
            // The interpolation turns FromHtml's result into a plain string for the text view.
            tvContent.Text = $"{notification.MessageText.FromHtml()}";
            tvCounter.Text = notification.UnreadMessageCount.ToString();
            // Both branches set the typeface and the counter's visibility, so a recycled row never
            // carries over the read state of the item it showed before.
            if (!notification.IsRead)
            {
                tvTitle.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
                tvCounter.Visibility = ViewStates.Visible;
            }
            else
            {
                tvTitle.SetTypeface(Typeface.Default, TypefaceStyle.Normal);
                tvCounter.Visibility = ViewStates.Invisible;
            }

            return view;
        }

        public override int Count => _notifications.Count;
    }
}
