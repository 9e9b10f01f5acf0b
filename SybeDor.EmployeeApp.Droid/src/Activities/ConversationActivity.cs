/*
 * One conversation, opened from a row of the messages tab (a MessageViewModel as JSON): with a
 * parent about a pupil, with a member of staff, the notifications from one sender (opening one
 * marks it read), or a group conversation (the row's ConversationId). The server marks what it
 * hands out here as read. A reply goes where the server allows one, after which the conversation
 * is loaded again, as it is when the list is scrolled twice past its end. A message's receivers
 * open in ReceiversListFragment; an attachment is saved to the downloads and opened in a viewer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.Common.Android.Helper;
using SybeDor.Common.Android.Interfaces;
using SybeDor.Common.Android.Services;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Data.Dto;
using SybeDor.Core.Helper;
using SybeDor.Core.Interface;
using SybeDor.Core.Models.GroupMessages;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Adapter.GroupMessages;
using SybeDor.EmployeeApp.Droid.Fragments;
using SybeDor.EmployeeApp.Droid.Helper;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    /// <summary>
    /// Works in two modes chosen by the intent's MessageViewModel. When it has a ConversationId,
    /// ConversationService loads a group conversation into a GroupConversationAdapter. Otherwise
    /// EmployeeMessageService loads a thread with one participant, or a sender's notifications,
    /// into a ConversationAdapter. OnResume, the scroll listener and a successful reply all go
    /// through LoadConversation, which sets a new adapter each time. An attachment download waits
    /// on a TaskCompletionSource that OnRequestPermissionsResult completes.
    /// </summary>
    [Activity(Label = "ConversationActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ConversationActivity : BravitixEmployeeBaseActivity
    {
        public IEmployeeMessageService EmployeeMessageService { get; set; }
        public IConversationService ConversationService { get; set; }
        public IFileService FileService { get; set; }
        public IAttachmentService AttachmentService { get; set; }

        /// <summary>
        /// Once completed it keeps its first value: TrySetResult ignores any later permission
        /// result, so every later download sees the first answer.
        /// </summary>
        private readonly TaskCompletionSource<bool> _permissionsTaskCompletionSource = new TaskCompletionSource<bool>();
        private MessageViewModel _message;
        private bool _isNotification;
        private RecyclerView _conversationMessagesListView;
        private TextView _headerParticipantNameTxtView;
        private EditText _sendMessageInputTxtView;
        private ImageButton _sendMessageBtn;
        private LinearLayout _sendMessageLayout;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.conversation);

            InitToolbar(null, true);

            // A notification is recognised only by the presence of the SelectedNotification extra;
            // that same key then holds the JSON.
            _isNotification = Intent.Extras.ContainsKey(IntentName.SelectedNotification);
            _message = JsonConvert.DeserializeObject<MessageViewModel>(Intent.Extras.GetString(_isNotification ? IntentName.SelectedNotification : IntentName.SelectedMessage));

            // Held in the base class field, so LoadConversation and the download can both show and
            // hide it.
            _progressBar = FindViewById<LinearLayout>(Resource.Id.progressBar);
            _conversationMessagesListView = FindViewById<RecyclerView>(Resource.Id.ConversationMessagesListView);
            // The layout is reversed, so the first item of the adapter sits at the bottom; both
            // loaders order their lists for that.
            var layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, true);
            _conversationMessagesListView.SetLayoutManager(layoutManager);
            _conversationMessagesListView.AddOnScrollListener(new ConversationViewScrollListener(layoutManager, LoadConversation));

            _headerParticipantNameTxtView = FindViewById<TextView>(Resource.Id.participantName);
            _sendMessageInputTxtView = FindViewById<EditText>(Resource.Id.sendMessageInputTxtView);
            _sendMessageBtn = FindViewById<ImageButton>(Resource.Id.sendMessageBtn);
            _sendMessageLayout = FindViewById<LinearLayout>(Resource.Id.sendMessageLayout);
            // This screen only replies, so the receiver and group pickers of the shared layout
            // stay hidden.
            FindViewById<RelativeLayout>(Resource.Id.receiversLayout).Visibility = ViewStates.Gone;
            FindViewById<RecyclerView>(Resource.Id.selectedGroupsListView).Visibility = ViewStates.Gone;

            _headerParticipantNameTxtView.Text = _message.SenderName;
            FindViewById<TextView>(Resource.Id.participantSchoolName).Text = string.IsNullOrEmpty(_message.PupilName)
                ? string.Empty
                : $"{AppResources.Conversation_ConcerningPupil}: {_message.PupilName}";
            _sendMessageInputTxtView.Hint = AppResources.Common_PlaceholderSensitiveInformation;
            _sendMessageBtn.Click += async (sender, args) => await SendMessage();
        }

        protected override async void OnResume()
        {
            base.OnResume();

            // Loads again on every resume, so a return from the attachment viewer or another
            // screen refreshes the thread.
            await LoadConversation();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Counts as granted only if every result is Granted; All returns true for an empty
            // array.
            _permissionsTaskCompletionSource.TrySetResult(grantResults.All(x => x == Permission.Granted));
        }

        private async Task LoadConversation()
        {
            // Hidden again after either loader, including when that loader returns early on a null
            // result.
            _progressBar.Visibility = ViewStates.Visible;

            if (_message.ConversationId != null)
            {
                await LoadGroupConversation();
            }
            else
            {
                await LoadMessages();
            }

            _progressBar.Visibility = ViewStates.Gone;
        }

        private async Task LoadGroupConversation()
        {
            // A null result keeps whatever adapter is already shown.
            var conversation = await ExecuteWithExceptionHandlingAsync(() => ConversationService.GetConversationById(_message.ConversationId.Value));

            if (conversation == null)
            {
                return;
            }

            var messages = GroupMessageViewModel.MapToViewModel(conversation).Messages;
            // Reversed in place before binding, to suit the bottom-first layout.
            messages.Reverse();
            _conversationMessagesListView.SetAdapter(new GroupConversationAdapter(messages));
            // A group conversation always shows the reply bar.
            _sendMessageLayout.Visibility = ViewStates.Visible;
        }

        private async Task LoadMessages()
        {
            List<MessageDto> messages;

            if (_isNotification)
            {
                // The result of marking the notification as read is not checked; the fetch below
                // runs either way.
                await ExecuteWithExceptionHandlingAsync(() => EmployeeMessageService.MarkNotificationAsRead(_message.MessageId.Value));

                var notifications = await ExecuteWithExceptionHandlingAsync(() => EmployeeMessageService.GetNotificationsFromParticipant(_message.ParticipantId));
                // When the fetch fails, messages stays null and the method returns below, before
                // any adapter is set.
                messages = notifications?.Messages.Cast<MessageDto>().ToList();
                // The header is replaced with the first message's ParentName, and becomes null
                // when there is no message.
                _headerParticipantNameTxtView.Text = notifications?.Messages.FirstOrDefault()?.ParentName;
            }
            else
            {
                // PupilId 0 means the thread concerns no pupil, so it is fetched as a conversation
                // with an employee.
                var conversation = await ExecuteWithExceptionHandlingAsync(() => _message.PupilId != 0
                    ? EmployeeMessageService.GetConversationWithParent(_message.PupilId, _message.ParticipantId)
                    : EmployeeMessageService.GetConversationWithEmployee(_message.ParticipantId));
                messages = conversation?.ParentMessages;
                // The reply bar shows only when the server says CanSendMessage is true; a failed
                // load hides it.
                _sendMessageLayout.Visibility = UiHelper.GetViewVisibilityState(conversation?.CanSendMessage == true);
            }

            if (messages == null)
            {
                return;
            }

            // Newest first, so with the reversed layout the newest message sits at the bottom.
            var messageViewModels = messages.OrderByDescending(x => x.SentDate)
                .Select(x => new ConversationMessageViewModel(x.IdMessage, x.Title, x.Text, x.SentDate, x.ReadDate, x.SentByMe,
                    x.ReceiversCount, _isNotification, x.Attachments))
                .ToList();

            // Row taps call back into this activity: the receivers count opens OnReceiversClick,
            // and an attachment opens DownloadAndOpenAttachment.
            _conversationMessagesListView.SetAdapter(new ConversationAdapter(messageViewModels, StorageService, OnReceiversClick)
            {
                OnClickAttachmentHandler = DownloadAndOpenAttachment
            });
        }

        private async Task SendMessage()
        {
            var text = _sendMessageInputTxtView.Text;

            // Blank or whitespace-only text is ignored without an alert.
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // Text with HTML tags is refused with an alert. Nothing is sent, and the text stays in
            // the box.
            if (text.HasHtmlTags())
            {
                AlertHelper.CreateDefaultAlertController(this, AppResources.Conversation_SendErrorAlertHeader,
                    AppResources.Conversation_ErrorIllegalCharacters);
                return;
            }

            // Disabled until the call returns, so a second tap cannot send the same reply twice.
            _sendMessageBtn.Enabled = false;

            // A group reply goes by ConversationId. Any other reply is a new message to the one
            // participant, with a fresh Guid as its id, the thread's title, its PupilId (0 when
            // none) and the selected school.
            var success = await ExecuteWithExceptionHandlingAsync(() => _message.ConversationId != null
                ? ConversationService.ReplyToConversation(new ReplyToConversationDto { ConversationId = _message.ConversationId.Value, Message = text })
                : EmployeeMessageService.SendMessage(new SendMessageDto
                {
                    IdMessage = Guid.NewGuid(),
                    Title = _message.MessageTitle,
                    Text = text,
                    PupilId = _message.PupilId,
                    MessageReceiverIds = new List<int> { _message.ParticipantId },
                    SentDate = DateTime.Now,
                    SchoolId = Guid.Parse(StorageService.GetStorageValue(Globals.SelectedSchoolId))
                }));

            _sendMessageBtn.Enabled = true;

            // On failure the text stays in the box, so the user can try again.
            if (success)
            {
                _sendMessageInputTxtView.Text = string.Empty;
                await LoadConversation();
            }
        }

        private async void OnReceiversClick(Guid messageId)
        {
            var receivers = await ExecuteWithExceptionHandlingAsync(() => EmployeeMessageService.GetReceiversGroupList(messageId));

            if (receivers == null)
            {
                return;
            }

            var args = new Bundle();
            args.PutString(IntentName.ReceiversList, JsonConvert.SerializeObject(receivers));
            // The receivers go to a dialog fragment as JSON under ReceiversList.
            new ReceiversListFragment { Arguments = args }.Show(SupportFragmentManager, nameof(ReceiversListFragment));
        }

        private async void DownloadAndOpenAttachment(string fileName, int fileId, Guid messageId)
        {
            _progressBar.Visibility = ViewStates.Visible;

            try
            {
                // On a denial it returns here; the finally block still hides the progress bar.
                if (!await AttachmentService.CheckAndWaitForPermissions(this, _permissionsTaskCompletionSource))
                {
                    return;
                }

                var attachmentContent = await ExecuteWithExceptionHandlingAsync(() => FileService.GetAttachmentContent(fileId, messageId));
                var fileUri = AttachmentService.SaveAttachment(this, attachmentContent, fileName);

                // When SaveAttachment returns no Uri, the fallback runs only if the service is the
                // concrete AttachmentService, which exposes GetPath. The file is made readable and
                // wrapped in a content Uri with the authority PackageName + ".fileprovider", so
                // another app can open it.
                if (fileUri == null && AttachmentService is AttachmentService attachmentService)
                {
                    var archiveFile = new Java.IO.File(attachmentService.GetPath(fileName));
                    archiveFile.SetReadable(true);
                    fileUri = FileProvider.GetUriForFile(this, PackageName + ".fileprovider", archiveFile);
                }

                // If no installed app handles the content type, ActivityNotFoundException leads to
                // the alert below.
                AttachmentService.OpenAttachment(this, fileUri, attachmentContent.ContentType);
            }
            catch (ActivityNotFoundException)
            {
                AlertHelper.CreateDefaultAlertController(this, AppResources.Common_Error, AppResources.Error_AttachmentCannotBeOpened);
            }
            catch (Exception exception)
            {
                // Any other exception is reported to App Center Crashes with a Type tag, and the
                // user sees the general error alert.
                Crashes.TrackError(exception, new Dictionary<string, string> { { "Type", "Handled in ConversationActivity" } });
                AlertHelper.CreateDefaultAlertController(this, AppResources.Common_Error, AppResources.Error_popup_text);
            }
            finally
            {
                _progressBar.Visibility = ViewStates.Gone;
            }
        }
    }
}
