/*
 * Lists the attachments of one chat message in a RecyclerView and reports taps back to the caller.
 * The adapter picks a layout according to whether the message was sent by the current user, and
 * binds each attachment's Name into a view holder. The holder turns a click on its root view into
 * the holder's adapter position. The adapter maps that position back to the attachment and
 * forwards it, together with the message id, to the supplied handler.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using SybeDor.Core.Data.Dto;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class ConversationAttachmentsAdapter : RecyclerView.Adapter
    {
        public override int ItemCount => _attachments.Count;

        private readonly List<AttachmentDto> _attachments;
        private readonly bool _isSentByMe;
        /// <summary>
        /// Receives the attachment name, its FileId and the owning message id. It may be null, in
        /// which case clicks are ignored.
        /// </summary>
        private readonly Action<string, int, Guid> _clickAttachmentHandler;
        private readonly Guid _messageId;

        public ConversationAttachmentsAdapter(List<AttachmentDto> attachments, bool isSentByMe, Guid messageId, Action<string, int, Guid> clickAttachmentHandler)
        {
            _attachments = attachments;
            _clickAttachmentHandler = clickAttachmentHandler;
            _isSentByMe = isSentByMe;
            _messageId = messageId;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder h, int position)
        {
            if (!(h is ConversationAttachmentViewHolder holder))
            {
                return;
            }

            var attachment = _attachments[position];

            holder.FileName.Text = attachment.Name;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // All rows of one adapter share the same layout, because the sent-by-me flag is fixed
            // per message when the adapter is constructed.
            var layoutId = _isSentByMe ? Resource.Layout.item_chatmessage_attachment_me : Resource.Layout.item_chatmessage_attachment_other;
            var view = LayoutInflater.From(parent.Context)?.Inflate(layoutId, parent, false);

            var viewHolder = new ConversationAttachmentViewHolder(view, OnClickAttachment);
            return viewHolder;
        }

        private void OnClickAttachment(int position)
        {
            var attachment = _attachments[position];

            if (attachment == null || _clickAttachmentHandler == null)
            {
                return;
            }

            _clickAttachmentHandler(attachment.Name, attachment.FileId, _messageId);
        }
    }

    public class ConversationAttachmentViewHolder : RecyclerView.ViewHolder
    {
        public TextView FileName { get; set; }

        public ConversationAttachmentViewHolder(View attachmentView, Action<int> onClickAttachment) : base(attachmentView)
        {
            FileName = attachmentView?.FindViewById<TextView>(Resource.Id.AttachmentFileName);

            attachmentView.Click += (sender, args) =>
            {
                // LayoutPosition is read when the click happens, not when the holder is created,
                // so a recycled holder reports the row it currently shows.
                onClickAttachment(LayoutPosition);
            };
        }

        /// <summary>
        /// The Xamarin runtime needs this constructor to wrap an existing Java object. It leaves
        /// FileName unset.
        /// </summary>
        public ConversationAttachmentViewHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
