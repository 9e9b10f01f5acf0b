/*
 * Binds conversation messages to chat bubble rows, with one layout for messages from others and
 * another for the user's own messages. Each bound row gets its text and time, a day separator when
 * the next message falls on another day, a receivers count for others' group messages, a delivered
 * or seen label, and a nested attachments list. The date format for the read label is chosen once,
 * from the stored app language, when the adapter is constructed.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Interface;
using SybeDor.Core.Service;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.Translations;
using Uri = Android.Net.Uri;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class ConversationAdapter : RecyclerView.Adapter
	{
        /// <summary>
        /// Passed into each nested attachments adapter at bind time, so rows bound earlier keep the
        /// value it had when they were bound.
        /// </summary>
        public Action<string, int, Guid> OnClickAttachmentHandler { get; set; }

		readonly List<ConversationMessageViewModel> _conversationMessages;
		readonly Action<Guid> _onReceiversClick;
		readonly string _dateFormat;

		public ConversationAdapter(List<ConversationMessageViewModel> list, IStorageService storageService, Action<Guid> onReceiversClick)
		{
			_conversationMessages = list;
			_onReceiversClick = onReceiversClick;
			// Any stored value other than the Norwegian language constant, including none, selects
			// the English format.
			_dateFormat = storageService.GetStorageValue(Globals.MobileAppLanguage) == Globals.LanguageNorwegian
				? Globals.ConversationDateFormatNorwegian
				: Globals.ConversationDateFormatEnglish;
		}

		/// <summary>
		/// Without a read date, own messages read as delivered and others' messages show nothing.
		/// With a read date, the label is the bold seen prefix followed by the formatted date.
		/// </summary>
		void SetReadDateLabel(ConversationMessageViewModel message, string dateFormat, TextView tvReadDate)
		{
			if (!message.ReadDate.HasValue)
			{
				tvReadDate.Text = message.SentByMe ? AppResources.Common_Delivered : string.Empty;
				return;
			}
			
			tvReadDate.SetText(GetMessageLabel(message.ReadDate.Value, dateFormat), TextView.BufferType.Spannable);
		}

		ISpannable GetMessageLabel(DateTime readDate, string dateFormat)
		{
			var seen = AppResources.Message_Seen;
			var st = new SpannableString($"{seen}: {readDate.ToString(dateFormat)}");
			// The span covers the prefix plus the colon. For a four-letter prefix it spans
			// characters 0 to 5, which leaves the space and the date in normal weight.
			st.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, seen.Length + 1, 0);
			return st;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder h, int position)
		{
			var holder = h as ConversationViewHolder;
			var message = _conversationMessages[position];
			// ElementAtOrDefault yields null past the end, so the last message has no neighbour
			// and always gets a separator.
			var nextMessage = _conversationMessages.ElementAtOrDefault(position + 1);

			if (holder == null)
			{
				return;
			}

			// The separator appears once per run of same-day messages, on the run's last item in
			// list order.
			if (nextMessage == null || message.SentDate.Date != nextMessage.SentDate.Date)
			{
				holder.SentDateLayout.Visibility = ViewStates.Visible;
				holder.SentDateTextView.Text = message.SentDate.ToString(Globals.ConversationSeparatorDateFormat);
			}
			else
			{
				holder.SentDateLayout.Visibility = ViewStates.Gone;
			}

			// With a title the text is "title - message". Without one it is the message alone, or
			// empty when the message is null.
			holder.MessageTextView.Text = string.IsNullOrEmpty(message.Title) ? message.MessageText ?? string.Empty : message.Title + " - " + message.MessageText;
			holder.SentTimeTextView.Text = message.SentDate.ToString(Globals.TimeFormat);

			// For example, three receivers on someone else's message shows "3" followed by the
			// uppercased receivers label. Own messages and single-receiver messages hide it.
			if (message.ReceiversCount > 1 && !message.SentByMe)
			{
				holder.ReceiversInfo.Visibility = ViewStates.Visible;
				holder.ReceiversCountTextView.Text = $"{message.ReceiversCount} {AppResources.Message_Receivers.ToUpper()}";
			}
			else
			{
				holder.ReceiversInfo.Visibility = ViewStates.Gone;
			}

			SetReadDateLabel(message, _dateFormat, holder.ReadDateTextView);

			SetupAttachment(message, holder);
		}

		public override int GetItemViewType(int position)
		{
			// 1 marks own messages and 0 marks others. OnCreateViewHolder maps 0 to the left
			// layout and any other value to the right one.
			return _conversationMessages[position].SentByMe ? 1 : 0;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			switch (viewType)
			{
				case 0:
					var notMineView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.message_item_layout_left, parent, false);
					// Only others' messages get the receivers callback. Own-message holders
					// receive null, so tapping their count does nothing.
					return new ConversationViewHolder(notMineView, OnReceiversListClick);
				default:
					var mineView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.message_item_layout_right, parent, false);
					return new ConversationViewHolder(mineView, null);
			}
		}

		void OnReceiversListClick(int position)
		{
			// ElementAtOrDefault returns null for any out-of-range index, including -1, so taps on
			// a position outside the list are dropped.
			if (_conversationMessages.ElementAtOrDefault(position) != null)
			{
				_onReceiversClick?.Invoke(_conversationMessages[position].MessageId);
			}
		}

		public override int ItemCount => _conversationMessages.Count;

		private void SetupAttachment(ConversationMessageViewModel message, ConversationViewHolder holder)
		{
			if (holder.AttachmentsList == null)
			{
				return;
			}

			// Only a null collection hides the list. An empty one still shows it, with an empty
			// adapter.
			if (message.Attachments == null)
			{
				holder.AttachmentsList.Visibility = ViewStates.Gone;
				return;
			}

			holder.AttachmentsList.Visibility = ViewStates.Visible;
			// A new nested adapter is built on every bind, so a reused holder never keeps another
			// message's attachments.
			holder.AttachmentsList.SetAdapter(new ConversationAttachmentsAdapter(message.Attachments, message.SentByMe, message.MessageId,
				OnClickAttachmentHandler));
		}
	}

	public class ConversationViewHolder : RecyclerView.ViewHolder
	{
		public Com.Github.Library.Bubbleview.BubbleTextView MessageTextView { get; set; }
		public TextView ReadDateTextView { get; set; }
		public TextView SentDateTextView { get; set; }
		public RelativeLayout SentDateLayout { get; set; }
		public TextView SentTimeTextView { get; set; }
		public RecyclerView AttachmentsList { get; set; }
		public RelativeLayout ReceiversInfo { get; set; }
		public TextView ReceiversCountTextView { get; set; }

		public ConversationViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer){}

		public ConversationViewHolder(View itemView, Action<int> onReceiversClick) : base(itemView)
		{
			MessageTextView = itemView.FindViewById<Com.Github.Library.Bubbleview.BubbleTextView>(Resource.Id.Message);
			ReadDateTextView = itemView.FindViewById<TextView>(Resource.Id.DateTextView);

			SentDateTextView = itemView.FindViewById<TextView>(Resource.Id.SentDateTextView);
			SentDateLayout = itemView.FindViewById<RelativeLayout>(Resource.Id.SentDateLayout);

			SentTimeTextView = itemView.FindViewById<TextView>(Resource.Id.Time);
			AttachmentsList = itemView.FindViewById<RecyclerView>(Resource.Id.AttachmentsList);
			// Reverse layout stacks attachments from the bottom, with the first attachment lowest.
			AttachmentsList?.SetLayoutManager(new LinearLayoutManager(itemView.Context, LinearLayoutManager.Vertical, true));
			ReceiversInfo = itemView.FindViewById<RelativeLayout>(Resource.Id.ReceiversInfo);
			ReceiversCountTextView = itemView.FindViewById<TextView>(Resource.Id.ReceiversCount);
			// The count view is used without a null check, so both message layouts need that id.
			ReceiversCountTextView.Click += (sender, args) => onReceiversClick?.Invoke(LayoutPosition);
		}
	}
}
