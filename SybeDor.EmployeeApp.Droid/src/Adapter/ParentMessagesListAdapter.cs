/*
 * Lists messages from a conversation with parents, showing sender, an optional pupil name, date,
 * title with text, and an unread counter. Rows with a pupil name label it with the translated
 * "Pupil" text. The pupil name is shown in italics and the read colour once the message is read or
 * was sent by me. Unread highlighting follows different rules for one-to-one and group
 * conversations. The read colour is resolved once in the constructor.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using System.Collections.Generic;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.Translations;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class ParentMessagesListAdapter : ArrayAdapter<MessageViewModel>
    {
        readonly IList<MessageViewModel> _messages;
        readonly bool _isGroupConversation;
        /// <summary>
        /// Resolved once here so GetView does not look up the colour resource for every row.
        /// </summary>
        readonly Color _readMessagePupilNameColor;

        public ParentMessagesListAdapter(Context context, IList<MessageViewModel> list, bool isGroupConversation = false) : base(context, 0, list)
        {
            _messages = list;
            _isGroupConversation = isGroupConversation;
            _readMessagePupilNameColor = new Color(ContextCompat.GetColor(context, Resource.Color.pupilNameColorAfterRead));
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new view is inflated every time and convertView is ignored. The italic, colour,
            // bold and Gone changes below are never undone, so a fresh view keeps them from
            // carrying over to other messages.
            var view = (Context as Activity)?.LayoutInflater.Inflate(Resource.Layout.item_message, parent, false);
            var message = GetItem(position);
            var tvSender = view.FindViewById<TextView>(Resource.Id.tvArticleTitle);
            var tvContent = view.FindViewById<TextView>(Resource.Id.tvArticleContent);
            var tvCounter = view.FindViewById<TextView>(Resource.Id.tvArticleCounter);
            var tvDate = view.FindViewById<TextView>(Resource.Id.tvArticleDate);
            var tvPupilTitle = view.FindViewById<TextView>(Resource.Id.tvPupil);
            var tvPupillName = view.FindViewById<TextView>(Resource.Id.tvPupilName);

            if (!string.IsNullOrEmpty(message.PupilName))
            {
                tvPupilTitle.Text = AppResources.Common_Pupil  + ": ";
                tvPupillName.Text = message.PupilName;
                if (message.SentByMe || message.MessageReadDate != null)
                {
                    tvPupillName.SetTypeface(tvPupillName.Typeface, TypefaceStyle.Italic);
                    tvPupillName.SetTextColor(_readMessagePupilNameColor);
                }
            }
            else
            {
                tvPupilTitle.Visibility = ViewStates.Gone;
                tvPupillName.Visibility = ViewStates.Gone;
            }
            tvSender.Text = message.SenderName;
            tvDate.Text = message.MessageSentDate.ToString(Globals.MessageListDateFormat);
            // With title T and text X, the content is "T - " followed by X after FromHtml; with no
            // title, it is the FromHtml result alone.
            tvContent.Text =  string.IsNullOrEmpty(message.MessageTitle) ?  $"{message.MessageText.FromHtml()}" :   $"{message.MessageTitle} - " + $"{message.MessageText.FromHtml()}";
            tvCounter.Text = message.UnreadMessageCount.ToString();
            // In a one-to-one conversation a message counts as unread when it has no read date and
            // was not sent by me. In a group conversation it counts as unread when
            // UnreadMessageCount is above zero and it was not sent by me.
            if ((!_isGroupConversation && message.MessageReadDate == null && !message.SentByMe) || (_isGroupConversation && message.UnreadMessageCount > 0 && !message.SentByMe))
            {
                tvCounter.Visibility = ViewStates.Visible;
                tvSender.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
                tvContent.SetTypeface(Typeface.DefaultBold, TypefaceStyle.Bold);
            }
            else
            {
                tvCounter.Visibility = ViewStates.Invisible;
            }

            return view;
        }

        public override int Count => _messages.Count;
    }
}
