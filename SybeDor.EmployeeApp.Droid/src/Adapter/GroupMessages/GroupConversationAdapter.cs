/*
 * Binds a list of group-chat message view models to a RecyclerView, choosing a left or right
 * bubble layout for each item from whether the current user sent it. GetItemViewType reports the
 * type, OnCreateViewHolder inflates the matching layout, and the view holder looks up its child
 * views once. OnBindViewHolder then fills those views with the text, time, a date separator and
 * the read or delivered status. The readers' initials for each message appear in a nested
 * horizontal RecyclerView driven by ReceiversInitialsAdapter, which caps how many are shown and
 * appends a count of the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Com.Github.Library.Bubbleview;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Models.GroupMessages;
using SybeDor.Translations;
using static Android.Views.LayoutInflater;

namespace SybeDor.EmployeeApp.Droid.Adapter.GroupMessages
{
    public class GroupConversationAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The adapter keeps the reference it is given, not a copy, so the caller's later changes
        /// appear once the adapter is notified.
        /// </summary>
        private readonly List<SingleGroupMessageViewModel> _messageViewModels;

        public Action<string, int, Guid> OnClickAttachmentHandler { get; set; }

        public GroupConversationAdapter(List<SingleGroupMessageViewModel> messageViewModels) => _messageViewModels = messageViewModels;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Holders of any other type are left untouched.
            if (!(holder is GroupConversationViewHolder viewHolder))
                return;

            var messageViewModel = _messageViewModels[position];
            // The item after this one, or null for the last item; its date decides whether this
            // row shows a date separator.
            var previousItem = _messageViewModels.ElementAtOrDefault(position + 1);
            viewHolder.MessageTextView.Text = messageViewModel.Message ?? "";
            viewHolder.ReadTextView.Text = $"{AppResources.Common_Read}: ";
            // Own messages show only the time; messages from others append the sender, as "<time>
            // <sender>".
            viewHolder.SentTimeTextView.Text = messageViewModel.SentByMe ? 
                messageViewModel.SentOn.ToString(Globals.TimeFormat) :
                $"{messageViewModel.SentOn.ToString(Globals.TimeFormat)} {messageViewModel.SentBy}";

            // FindViewById returns null when a layout lacks this view; own messages never get
            // initials here.
            if (viewHolder.SenderInitialsTextView != null && !messageViewModel.SentByMe)
            {
                viewHolder.SenderInitialsTextView.Text = messageViewModel.SentByInitials;
            }

            // The separator shows when there is no following item or it falls on another calendar
            // day; two adjacent messages from the same day hide it on the first of them.
            if (previousItem == null || messageViewModel.SentOn.Date != previousItem.SentOn.Date)
            {
                viewHolder.SentDateLayout.Visibility = Android.Views.ViewStates.Visible;
                viewHolder.SentDateTextView.Text = messageViewModel.SentOn.ToString(Globals.ConversationSeparatorDateFormat);
            }
            else
            {
                // Visibility is reset on every bind because holders are recycled; a reused row
                // would otherwise keep an earlier item's separator.
                viewHolder.SentDateLayout.Visibility = Android.Views.ViewStates.Gone;
            }

            // A non-empty reader list shows the "Read:" label with initials and hides the
            // delivered label; a null or empty list shows "Delivered" instead.
            if (messageViewModel.LastReadByInitials != null && messageViewModel.LastReadByInitials.Count > 0)
            {
                viewHolder.ReceiversInitialsList.Visibility = viewHolder.ReadTextView.Visibility = Android.Views.ViewStates.Visible;
                // A new inner adapter is built on each bind, so a recycled holder shows this
                // message's readers.
                viewHolder.ReceiversInitialsList.SetAdapter(new ReceiversInitialsAdapter(messageViewModel.LastReadByInitials));
                if (viewHolder.DeliveredTextView != null)
                {
                    viewHolder.DeliveredTextView.Visibility = Android.Views.ViewStates.Gone;
                }
            }
            else
            {
                viewHolder.ReceiversInitialsList.Visibility = viewHolder.ReadTextView.Visibility = Android.Views.ViewStates.Gone;

                if (viewHolder.DeliveredTextView != null)
                {
                    viewHolder.DeliveredTextView.Visibility = Android.Views.ViewStates.Visible;
                    viewHolder.DeliveredTextView.Text = AppResources.Common_Delivered;
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var inflater = From(parent.Context);
            var myView = (Android.Views.View)null;
            // Any view type other than SentByOther, including SentByMe, gets the right-hand
            // layout.
            if (viewType == (int)enumGroupConversationMessageType.SentByOther)
            {
                myView = inflater.Inflate(Resource.Layout.conversation_message_left, parent, false);
            }
            else
            {
                myView = inflater.Inflate(Resource.Layout.conversation_message_right, parent, false);
            }

            return new GroupConversationViewHolder(myView);
        }

        /// <summary>
        /// Deriving the view type from SentByMe ties each row to the layout that OnCreateViewHolder
        /// inflates for it.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return _messageViewModels[position].SentByMe ? (int)enumGroupConversationMessageType.SentByMe : (int)enumGroupConversationMessageType.SentByOther;
        }

        public override int ItemCount => _messageViewModels.Count;
    }

    public class GroupConversationViewHolder : RecyclerView.ViewHolder
    {
        public BubbleTextView MessageTextView { get; set; }

        public TextView ReadTextView { get; set; }

        public TextView DeliveredTextView { get; set; }

        public TextView SentTimeTextView { get; set; }

        public Android.Widget.RelativeLayout SentDateLayout { get; set; }

        public TextView SentDateTextView { get; set; }

        public RecyclerView ReceiversInitialsList { get; set; }

        public TextView SenderInitialsTextView { get; set; }

        /// <summary>
        /// Constructor used by the Android runtime when it wraps an existing Java object; it looks
        /// up no child views.
        /// </summary>
        public GroupConversationViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public GroupConversationViewHolder(Android.Views.View itemView) : base(itemView)
        {
            MessageTextView = itemView.FindViewById<BubbleTextView>(Resource.Id.conversationMessageTextView);
            ReadTextView = itemView.FindViewById<TextView>(Resource.Id.conversationReadTextView);
            DeliveredTextView = itemView.FindViewById<TextView>(Resource.Id.conversationDeliveredTextView);
            SentTimeTextView = itemView.FindViewById<TextView>(Resource.Id.conversationSentTime);
            SentDateLayout = itemView.FindViewById<Android.Widget.RelativeLayout>(Resource.Id.conversation_sent_date_layout);
            SentDateTextView = itemView.FindViewById<TextView>(Resource.Id.conversation_sent_date_tv);
            SenderInitialsTextView = itemView.FindViewById<TextView>(Resource.Id.conversation_sender_initials);
            ReceiversInitialsList = itemView.FindViewById<RecyclerView>(Resource.Id.conversation_recipients_initials);
            // Readers' initials are laid out in a single horizontal row, in normal order.
            ReceiversInitialsList?.SetLayoutManager(new LinearLayoutManager(itemView.Context, RecyclerView.Horizontal, false));
        }
    }

    public class ReceiversInitialsAdapter : RecyclerView.Adapter
    {
        private readonly List<string> _initials;
        /// <summary>
        /// The most initials shown before the rest are collapsed into one "+n" entry.
        /// </summary>
        private readonly int _maxInitials = 5;
        public ReceiversInitialsAdapter(List<string> initials)
        {
            // With more than five initials, the first five go into a new list followed by one
            // count entry; for example, 8 initials give five entries plus "+3", six items in all.
            if(initials.Count > _maxInitials)
            {
                var range = initials.GetRange(0, _maxInitials);
                var remaining = initials.Count - _maxInitials;
                range.Add($"+{remaining}");
                _initials = range;
            }
            else
            {
                // Five or fewer initials are used as given, sharing the caller's list.
                _initials = initials;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as InitialsViewHolder;
            var initials = _initials.ElementAtOrDefault(position);
            // Null or empty entries are not written to the view.
            if (viewHolder != null && !string.IsNullOrEmpty(initials))
            {
                viewHolder.Initials.Text = initials;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var inflater = From(parent.Context);
            var myView = inflater.Inflate(Resource.Layout.conversation_initials, parent, false);
            return new InitialsViewHolder(myView);
        }

        public override int ItemCount => _initials.Count;
    }
    /// <summary>
    /// Holds the single text view that shows one reader's initials or the overflow count.
    /// </summary>
    public class InitialsViewHolder : RecyclerView.ViewHolder
    {
        public TextView Initials { get; set; }
        public InitialsViewHolder(Android.Views.View itemView) : base(itemView)
        {
            Initials = itemView.FindViewById<TextView>(Resource.Id.initials);
        }
    }
}
