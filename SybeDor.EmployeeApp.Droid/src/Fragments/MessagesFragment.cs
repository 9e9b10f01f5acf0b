/*
 * The messages tab: under the tabs of MessageTabs, the conversations with parents and staff, the
 * notifications and, where the municipality has them activated, the group conversations. The
 * selected tab's list is loaded on every resume, so the unread marks follow what was read. A row
 * opens ConversationActivity; the new-message button opens NewGroupMessageActivity for the school.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Tabs;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Core.Enums;
using SybeDor.EmployeeApp.Core.Interfaces;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.EmployeeApp.Droid.Activities;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.IoC;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Fragments
{
    public class MessagesFragment : BravitixMobileBaseFragment
    {
        private TabLayout _tabLayout;
        private ListView _messagesListView;
        private List<MessageViewModel> _messages = new List<MessageViewModel>();
        /// <summary>
        /// Refreshed on every resume; it decides whether the group tab is added and is handed on to
        /// NewGroupMessageActivity.
        /// </summary>
        private bool _groupMessagesActivated;

        public IEmployeeMessageService EmployeeMessageService { get; set; }
        public IConversationService ConversationService { get; set; }

        public MessagesFragment()
        {
            EmployeeMessageService = TinyIocFactory.Resolve<IEmployeeMessageService>();
            // Both services come from the TinyIoC container, since Android rebuilds fragments
            // through this parameterless constructor.
            ConversationService = TinyIocFactory.Resolve<IConversationService>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_messages, container, false);

            InitToolbar(view, false, AppResources.Common_Messages);
            SetupView(view);

            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            // Tabs are added in a fixed order: messages, notifications, then the group tab on
            // resume. LoadMessages maps SelectedTabPosition to a list through the MessageTabs ids,
            // so this order must agree with those ids.
            _tabLayout.AddTab(_tabLayout.NewTab().SetText(AppResources.Common_Messages));
            _tabLayout.AddTab(_tabLayout.NewTab().SetText(AppResources.EmployeeApp_Notifications));
            // Each tab switch reloads its list from the services; nothing is cached per tab.
            _tabLayout.TabSelected += async (sender, args) => await LoadMessages();

            _messagesListView = view.FindViewById<ListView>(Resource.Id.messagesListView);
            _messagesListView.ItemClick += MessagesListViewOnItemClick;
            view.FindViewById<ImageButton>(Resource.Id.NewMessageButton).Click += NewMessageButtonOnClick;

            return view;
        }

        public override async void OnResume()
        {
            base.OnResume();

            _groupMessagesActivated = await ExecuteWithExceptionHandlingAsync(() => ConversationService.AreGroupMessagesActivatedInEmployeeApp());
            // GetTabAt gives null while the group tab is missing, so repeated resumes add it only
            // once.
            if (_groupMessagesActivated && _tabLayout.GetTabAt(MessageTabs.GroupConversationsTabId) == null)
            {
                _tabLayout.AddTab(_tabLayout.NewTab().SetText(AppResources.Messages_GroupMessages));
            }

            await LoadMessages();
        }

        private async Task LoadMessages()
        {
            ToggleProgressBar(true);

            // The tab is read before the awaits, so the check below can tell whether the user
            // switched tabs while the list was loading.
            var tab = _tabLayout.SelectedTabPosition;
            var messages = tab == MessageTabs.NotificationTabId ? await GetNotifications()
                : tab == MessageTabs.GroupConversationsTabId ? await GetGroupConversations()
                : await GetConversations();

            ToggleProgressBar(false);

            // A result for a tab that is no longer selected is dropped, since the load started by
            // that switch sets the adapter. For example, tab 0 starts loading and the user picks
            // tab 1; when tab 0's list comes back, the position is 1, so that list is ignored. On
            // null the old list stays.
            if (messages == null || tab != _tabLayout.SelectedTabPosition)
            {
                return;
            }

            _messages = messages;
            // Notifications get their own adapter; the two conversation tabs share one, with a
            // flag that marks group conversations.
            _messagesListView.Adapter = tab == MessageTabs.NotificationTabId
                ? new NotificationsListAdapter(Activity, _messages)
                : new ParentMessagesListAdapter(Activity, _messages, tab == MessageTabs.GroupConversationsTabId);
        }

        private async Task<List<MessageViewModel>> GetConversations()
        {
            var parents = await ExecuteWithExceptionHandlingAsync(() => EmployeeMessageService.GetLatestMessages());
            // The two calls run one after the other; if either gives null, the whole tab load
            // gives null.
            var participants = await ExecuteWithExceptionHandlingAsync(() => EmployeeMessageService.GetLatestParticipantsMessages());

            if (parents == null || participants == null)
            {
                return null;
            }

            // Parent and participant messages are merged and sorted newest first by SentDate.
            // MessageId is never set here, so these rows open as messages, not notifications.
            return parents.MessagesList.Concat(participants.MessagesList)
                .OrderByDescending(x => x.SentDate)
                .Select(x => new MessageViewModel
                {
                    SenderName = x.ParentName,
                    ParticipantId = x.ParticipantId,
                    PupilName = x.PupilName,
                    PupilId = x.PupilId,
                    MessageSentDate = x.SentDate,
                    MessageText = x.Text,
                    MessageReadDate = x.ReadDate,
                    SentByMe = x.SentByMe,
                    MessageTitle = x.Title,
                    UnreadMessageCount = x.UnreadMessageCount
                }).ToList();
        }

        private async Task<List<MessageViewModel>> GetNotifications()
        {
            var notifications = await ExecuteWithExceptionHandlingAsync(() => EmployeeMessageService.GetLatestEmployeeNotifications());

            // IsRead follows from whether ReadDate is set. Only notifications fill MessageId,
            // which the click handler uses to tell them apart.
            return notifications?.Select(x => new MessageViewModel
            {
                ParticipantId = x.ParticipantId,
                PupilName = x.PupilName,
                PupilId = x.PupilId,
                MessageSentDate = x.SentDate,
                MessageText = x.Text,
                MessageReadDate = x.ReadDate,
                MessageTitle = x.Title,
                UnreadMessageCount = x.UnreadMessageCount,
                IsRead = x.ReadDate != null,
                MessageId = x.MessageId
            }).ToList();
        }

        private async Task<List<MessageViewModel>> GetGroupConversations()
        {
            var conversations = await ExecuteWithExceptionHandlingAsync(() => ConversationService.GetConversationsByOrganizationId());

            // The conversation title takes the sender slot and ConcerningPupils the pupil slot;
            // ConversationId is set only for these rows.
            return conversations?.Select(x => new MessageViewModel
            {
                SenderName = x.Title,
                PupilName = x.ConcerningPupils,
                MessageSentDate = x.LastMessageDate,
                MessageText = x.LastMessage,
                UnreadMessageCount = x.UnreadMessageCount,
                ConversationId = x.ConversationId
            }).ToList();
        }

        private void MessagesListViewOnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // _messages is swapped together with the adapter, so the position matches the row
            // shown.
            var message = _messages[e.Position];

            var intent = new Intent(Activity, typeof(ConversationActivity));
            // A non-null MessageId chooses the notification key; the whole view model goes along
            // as JSON.
            intent.PutExtra(message.MessageId != null ? IntentName.SelectedNotification : IntentName.SelectedMessage, JsonConvert.SerializeObject(message));
            StartActivity(intent);
        }

        private void NewMessageButtonOnClick(object sender, EventArgs e)
        {
            var intent = new Intent(Activity, typeof(NewGroupMessageActivity));
            // The school's JSON from this fragment's Arguments is passed on under the
            // SelectedParticipant key. Arguments is read without a null check, so the fragment
            // must be created with a bundle that holds it.
            intent.PutExtra(IntentName.SelectedParticipant, Arguments.GetString(IntentName.SelectedSchool));
            // The flag travels as JSON text, true or false.
            intent.PutExtra(IntentName.GroupMessagesActivated, JsonConvert.SerializeObject(_groupMessagesActivated));
            StartActivity(intent);
        }
    }
}
