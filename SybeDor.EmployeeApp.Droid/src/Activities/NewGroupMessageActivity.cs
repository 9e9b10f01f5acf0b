/*
 * Lets an employee compose one text and send it to the receivers of several chosen groups, either
 * as a single group message or, when group conversations are enabled and the switch is on, as
 * separate conversations per concerning pupil. OnCreate finds the views, reads the launch extras
 * and wires the click handlers. Groups and their receivers come back from two child screens
 * through OnActivityResult and are kept in a list of groups plus a dictionary of receivers keyed
 * by group id. OnResume rebuilds the delivery tabs, and the index of the selected tab is sent as
 * the alternative channel for parents without the app. Attachment downloads share a permission
 * TaskCompletionSource with OnRequestPermissionsResult.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views.InputMethods;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using SybeDor.Common.Android.Common;
using SybeDor.EmployeeApp.Core.Interfaces;
using Microsoft.AppCenter.Crashes;
using Android.Content;
using SybeDor.Core.Interface;
using SybeDor.Common.Android.Interfaces;
using Android.OS;
using Android.Provider;
using Android.Webkit;
using SybeDor.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Model;
using SybeDor.Core.Models.GroupMessages;
using SybeDor.Common.Android.Helper;
using Android.Content.Res;
using System.Threading.Tasks;
using Android;
using SybeDor.Core.Helper;
using Xamarin.Essentials;
using SybeDor.Common.Android.Services;
using AndroidX.Core.Content;
using Google.Android.Material.Tabs;
using Android.Widget;
using AndroidX.Fragment.App;
using Android.Views;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Helpers;
using SybeDor.EmployeeApp.Droid.Adapter;
using SybeDor.EmployeeApp.Droid.Helper;
using SybeDor.Translations;

namespace SybeDor.EmployeeApp.Droid.Activities
{
    [Activity(Label = "NewGroupMessageActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NewGroupMessageActivity : BravitixEmployeeBaseActivity
	{
        public IEmployeeMessageService EmployeeMessageService { get; set; }
        public IFileService FileService { get; set; }
        public IAttachmentService AttachmentService { get; set; }
        public IConversationService ConversationService { get; set; }

        private RecyclerView _conversationMessagesListView;
        private LinearLayoutManager _recyclerViewLayoutManager;
        private TextView _headerParticipantNameTxtView;
        private TextView _headerParticipantSchoolNameTxtView;
        private EditText _sendMessageInputTxtView;
        private ImageButton _sendMessageBtn;
        private LinearLayout _sendMessageLayout;
        private SchoolViewModel _employeeInfo;
        private TextView _sendToTextView;
        private ImageButton _btnAddGroup;
        private RelativeLayout _receiversLayout;
        private TextView _selectGroupTxtView;
        private RecyclerView _selectedGroupsListView;
        /// <summary>
        /// Selected groups in display order; positions here are the adapter positions used by the
        /// item-click and swipe-removal handlers, and each entry should have a matching key in
        /// _receiversDictionary.
        /// </summary>
        private readonly List<GroupSelectionViewModel> _selectedGroups = new List<GroupSelectionViewModel>();
        /// <summary>
        /// Total number of groups the employee can choose from, as reported by the group-selection
        /// screen; it stays 0 until that screen returns it.
        /// </summary>
        private int _groupsCount;
        private TabLayout _tabLayout;
        private RelativeLayout _alternativesLayout;
        private TextView _withoutAppTxtView;
        private bool _smsActivated;
        private LinearLayoutManager _selectedGroupsLayoutManager;
        /// <summary>
        /// Maps each selected group id to the receivers picked for that group; it is the source for
        /// every receiver count and for the send payloads.
        /// </summary>
        private Dictionary<Guid, List<GroupReceiverViewModel>> _receiversDictionary = new Dictionary<Guid, List<GroupReceiverViewModel>>();
        private SelectedGroupsListAdapter _adapter;
        /// <summary>
        /// Holds only messages sent from this screen, created lazily on the first successful group
        /// send.
        /// </summary>
        private List<ConversationMessageViewModel> _messageViewModels;
        /// <summary>
        /// Created once per activity instance and completed by OnRequestPermissionsResult; because
        /// TrySetResult succeeds only the first time, later permission results do not change what
        /// an awaiting caller already saw.
        /// </summary>
        private readonly TaskCompletionSource<bool> _permissionsTaskCompletionSource;
        private bool _groupConversationsActivated;
        private RelativeLayout _messageTypeLayout;
        private TextView _tvSendGroupMessagePerPupil;
        private Switch _switchGroupMessage;

        public NewGroupMessageActivity()
        {
            _permissionsTaskCompletionSource = new TaskCompletionSource<bool>();
        }

        public override void
            OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Xamarin.Essentials must see the result first so its own permission requests can
            // complete.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Any single denial completes the source with false; an empty grant array falls
            // through and completes it with true.
            foreach (var grantResult in grantResults)
            {
                if (grantResult == Permission.Denied)
                {
                    _permissionsTaskCompletionSource.TrySetResult(false);

                    return;
                }
            }

            _permissionsTaskCompletionSource.TrySetResult(true);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Views must exist before SetupViews looks them up, and SetupViews must run before
            // SetData writes texts into them; BindEvents comes last so no handler fires on
            // half-initialised fields.
            SetContentView(Resource.Layout.conversation);
            
            InitToolbar(null, true);
            
            SetupViews();

            SetData();

            BindEvents();
        }

        private void SetData()
        {
            _receiversDictionary = new Dictionary<Guid, List<GroupReceiverViewModel>>();

            // The flag arrives as a JSON string, so "true" or "false" is parsed rather than read
            // as a boolean extra.
            _groupConversationsActivated = JsonConvert.DeserializeObject<bool>(Intent.Extras.GetString(IntentName.GroupMessagesActivated));

            _tabLayout.Visibility = !_groupConversationsActivated ? ViewStates.Gone : ViewStates.Visible;

            // When the participant extra is missing, _employeeInfo stays null; the header lines
            // below tolerate that, but OnResume and the group-message send read SchoolId directly
            // and rely on the extra being supplied.
            if (!string.IsNullOrEmpty(Intent.Extras.GetString(IntentName.SelectedParticipant)))
            {
                _employeeInfo = JsonConvert.DeserializeObject<SchoolViewModel>(Intent.Extras.GetString(IntentName.SelectedParticipant));
            }

            _sendMessageInputTxtView.Hint = AppResources.Common_PlaceholderSensitiveInformation;
            _headerParticipantNameTxtView.Text = _employeeInfo?.EmployeeFirstName + " " + _employeeInfo?.EmployeeLastName;
            _headerParticipantSchoolNameTxtView.Text = _employeeInfo?.SchoolName;

            _sendToTextView.Text = AppResources.Message_SendTo + ":";
            _selectGroupTxtView.Text = AppResources.NewMessage_AddGroup;
            _tvSendGroupMessagePerPupil.Text = AppResources.Message_SendGroupMessagePerPupil;
        }

        private void SetupViews()
        {
            _progressBar = FindViewById<LinearLayout>(Resource.Id.progressBar);
            _conversationMessagesListView = FindViewById<RecyclerView>(Resource.Id.ConversationMessagesListView);
            // Reverse layout puts adapter item 0 at the bottom, so the newest-first list built
            // after sending shows the newest message nearest the input box.
            _recyclerViewLayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, true);
            _conversationMessagesListView.SetLayoutManager(_recyclerViewLayoutManager);

            _headerParticipantNameTxtView = FindViewById<TextView>(Resource.Id.participantName);
            _headerParticipantSchoolNameTxtView = FindViewById<TextView>(Resource.Id.participantSchoolName);

            _sendToTextView = FindViewById<TextView>(Resource.Id.sendToTextView);
            _selectGroupTxtView = FindViewById<TextView>(Resource.Id.selectGroupTxtView);

            _btnAddGroup = FindViewById<ImageButton>(Resource.Id.btnAddGroup);

            _sendMessageBtn = FindViewById<ImageButton>(Resource.Id.sendMessageBtn);
            _sendMessageInputTxtView = FindViewById<EditText>(Resource.Id.sendMessageInputTxtView);
            _sendMessageLayout = FindViewById<LinearLayout>(Resource.Id.sendMessageLayout);
            _receiversLayout = FindViewById<RelativeLayout>(Resource.Id.receiversLayout);

            _sendMessageLayout.Visibility = ViewStates.Visible;

            _selectedGroupsListView = FindViewById<RecyclerView>(Resource.Id.selectedGroupsListView);
            _selectedGroupsLayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);
            _selectedGroupsListView.SetLayoutManager(_selectedGroupsLayoutManager);

            _alternativesLayout = FindViewById<RelativeLayout>(Resource.Id.alternativesLayout);
            _alternativesLayout.Visibility = ViewStates.Gone;
            
            _withoutAppTxtView = FindViewById<TextView>(Resource.Id.withoutAppTxtView);
            _tabLayout = FindViewById<TabLayout>(Resource.Id.tab_layout);
            
            _messageTypeLayout = FindViewById<RelativeLayout>(Resource.Id.MessageTypeLayout);
            _tvSendGroupMessagePerPupil = FindViewById<TextView>(Resource.Id.tvSendGroupMessagePerPupil);
            _switchGroupMessage = FindViewById<Switch>(Resource.Id.SwitchGroupMessage);
        }

        protected override async void OnResume()
        {
            base.OnResume();

            _progressBar.Visibility = ViewStates.Visible;

            // SMS availability is asked for again on every resume, so the tab set below reflects
            // the school's current setting.
            _smsActivated = await ExecuteWithExceptionHandlingAsync(() => EmployeeMessageService.GetIfSmsIsActivatedInSchool(_employeeInfo.SchoolId));

            if (_tabLayout != null)
            {
                // The previous position is captured before the tabs are cleared so the user's
                // choice survives a return from a child screen.
                var selectedTab = _tabLayout.SelectedTabPosition;
                _tabLayout.RemoveAllTabs();
                
                // Tab order is web-only (0), email (1), then SMS (2) when enabled; the send code
                // passes this index as the alternative for receivers without the app, so
                // reordering tabs changes what is sent.
                var firstTab = _tabLayout.NewTab().SetText(AppResources.NewMessage_WebOnly);
                var mailTab = _tabLayout.NewTab().SetText(AppResources.Common_Email);
                _tabLayout.AddTab(firstTab);
                _tabLayout.AddTab(mailTab);
                
                // Email is the default; the reselect below overrides it only when the old index
                // still exists, e.g. a previous position of 2 after SMS has been turned off gives
                // null from GetTabAt and email stays selected.
                mailTab.Select();

                if (_smsActivated)
                {
                    var simTab = _tabLayout.NewTab().SetText(AppResources.NewMessage_Sms);
                    _tabLayout.AddTab(simTab);
                }

                _tabLayout.GetTabAt(selectedTab)?.Select();
            }

            // Default visibility of the per-pupil switch row follows the group-conversations flag.
            _messageTypeLayout.Visibility = _groupConversationsActivated ? ViewStates.Visible : ViewStates.Gone;
            
            if (_selectedGroups.Count > 0)
            {
                if (_selectedGroups.Any(x => x.GroupType == enumGroupType.MixedGroup))
                {
                    var mixedGroupsIds = _selectedGroups
                        .Where(x => x.GroupType == enumGroupType.MixedGroup)
                        .Select(x => x.GroupId)
                        .ToList();
                    
                    // When a mixed group is selected, the row is shown only if every receiver in
                    // those groups is a pupil, replacing the flag-based choice above; with no
                    // receivers stored for the mixed groups, All returns true and the row is
                    // shown.
                    var hasOnlyPupilsCheckedInMixedClasses = _receiversDictionary
                        .Where(x => mixedGroupsIds.Contains(x.Key))
                        .SelectMany(x => x.Value)
                        .All(x => x.MemberRole == enumGroupMemberRole.Pupil);

                    _messageTypeLayout.Visibility = hasOnlyPupilsCheckedInMixedClasses
                        ? ViewStates.Visible
                        : ViewStates.Gone;
                }
            }

            _progressBar.Visibility = ViewStates.Gone;
        }

        private async Task SendMessageBtnOnClick()
        {
            // Nothing happens without text, receivers and at least one group, so no progress state
            // is entered for an empty send.
            if (string.IsNullOrWhiteSpace(_sendMessageInputTxtView.Text) || !_receiversDictionary.Any() ||
                !_selectedGroups.Any())
            {
                return;
            }

            // Disabling the button and making the window untouchable prevents a second send while
            // the first is awaited.
            _sendMessageBtn.Enabled = false;
            Window?.AddFlags(WindowManagerFlags.NotTouchable);
            _progressBar.Visibility = ViewStates.Visible;

            try
            {
                var success = await SendMessage();

                if (success)
                {
                    _sendMessageInputTxtView.Text = string.Empty;
                }
            }
            catch (ArgumentException exception)
            {
                var message = exception.Message;

                AlertHelper.CreateDefaultAlertController(this, AppResources.Conversation_SendErrorAlertHeader,
                    message ?? AppResources.Conversation_SendErrorAlertText, () => { });
            }

            // The interactive state is restored after the try/catch so both a failed and a
            // successful send leave the screen usable.
            _sendMessageBtn.Enabled = true;
            Window?.ClearFlags(WindowManagerFlags.NotTouchable);
            _progressBar.Visibility = ViewStates.Gone;
        }

        private async Task<bool> SendMessage()
        {
            // Text with HTML tags is rejected before any receivers are computed or requests made.
            if (VerificationHelper.HasHtmlTags(_sendMessageInputTxtView.Text))
            {
                throw new ArgumentException(AppResources.Conversation_ErrorIllegalCharacters);
            }

            var success = false;

            var conversationMessageViewModel = new ConversationMessageViewModel();

            // Per-pupil conversations are used only when the feature is enabled and the switch is
            // on; otherwise the single group-message path further down runs.
            if (_groupConversationsActivated && _switchGroupMessage.Checked)
            {
                // The result is read as pairs whose key is the concerning person id and whose
                // value is the participant ids, one conversation per pair; an empty result returns
                // false without any request or alert.
                var createMessageReceivers = MessageHelper.GetGroupMessageReceivers(_receiversDictionary, true);

                if (createMessageReceivers.Count == 0)
                {
                    return false;
                }

                // Counts selected parents whose app is not activated across all groups; with zero
                // such parents the alternative is 0 regardless of the selected tab, e.g. email
                // selected but every parent has the app gives 0, while one parent without the app
                // and email selected gives 1.
                var nrOfParentsWithoutApp = _receiversDictionary.SelectMany(x => x.Value)
                    .SelectMany(x => x.Parents).Count(x => x.IsSelected && x.AppNotActivated);
                
                var createConversationDto = new CreateConversationFromEmployeeWithConcerningPupilDto
                {
                    CreateConversationWithConcerningPupilModels = createMessageReceivers.Select(x =>
                        new CreateConversationWithConcerningPupilDto
                        {
                            ConcerningPersonId = x.Key,
                            ParticipantPersonBaseIds = x.Value
                        }).ToList(),
                    Message = _sendMessageInputTxtView.Text,
                    AlternativeForReceiversWithoutApp = nrOfParentsWithoutApp == 0 ? 0 : _tabLayout.SelectedTabPosition
                };
                
                success = await ExecuteWithExceptionHandlingAsync(() => ConversationService.CreateConversation(createConversationDto));
                
                if (success)
                {
                    // On success the screen closes when the info alert is dismissed, so nothing is
                    // appended to the local message list on this path.
                    AlertHelper.CreateDefaultAlertController(this, AppResources.Common_Info,
                        AppResources.GroupConversation_MessageWasSent, () => Finish());
                }
                else
                {
                    AlertHelper.CreateDefaultAlertController(this, AppResources.Common_Error,
                        AppResources.Error_popup_text, null);
                }
                
                return success;
            }

            // The false argument selects the group-message form of the receivers, which is passed
            // as-is in the dto.
            var createMessageReceiversIdsDictionary = MessageHelper
                .GetGroupMessageReceivers(_receiversDictionary, false);
            
            var nrOfParentsWithoutApp2 = _receiversDictionary.SelectMany(x => x.Value).SelectMany(x => x.Parents).Count(x => x.IsSelected && x.AppNotActivated);
            
            // A fresh id and the local time are set here and reused for the local copy of the
            // message, so the entry shown after sending matches what was sent.
            var messageDto = new SendGroupMessageDto
            {
                SchoolId = _employeeInfo.SchoolId,
                MessageId = Guid.NewGuid(),
                Title = AppResources.Message_Title,
                Text = _sendMessageInputTxtView.Text,
                MessageReceiversIdsDictionary = createMessageReceiversIdsDictionary,
                SentDate = DateTime.Now,
                AlternativeForReceiversWithoutApp = nrOfParentsWithoutApp2 == 0 ? 0 : _tabLayout.SelectedTabPosition
            };

            success = await ExecuteWithExceptionHandlingAsync(() => EmployeeMessageService.SendGroupMessage(messageDto));

            conversationMessageViewModel = new ConversationMessageViewModel(
                messageDto.MessageId,
                messageDto.Title,
                messageDto.Text,
                messageDto.SentDate,
                null,
                true);
            
            if (success)
            {
                // Each success appends the sent message and rebinds a new adapter with the list
                // sorted newest first; the previous adapter is not reused.
                _messageViewModels ??= new List<ConversationMessageViewModel>();

                _messageViewModels.Add(conversationMessageViewModel);

                var conversationAdapter =
                    new ConversationAdapter(_messageViewModels.OrderByDescending(x => x.SentDate).ToList(),
                        StorageService, null)
                    {
                        OnClickAttachmentHandler = DownloadAndOpenAttachment
                    };
                _conversationMessagesListView.SetAdapter(conversationAdapter);

                HideSoftKeyboard(this);
            }

            return success;
        }

        private void BindEvents()
        {
            // Both the add button and the whole receivers row open group selection.
            _btnAddGroup.Click += BtnAddGroupOnClick;
            _receiversLayout.Click += BtnAddGroupOnClick;
            // Each click awaits the send; the guard inside SendMessageBtnOnClick, the disabled
            // button and the untouchable window keep repeated taps from overlapping.
            _sendMessageBtn.Click += async (s, e) => await SendMessageBtnOnClick();
        }

        private void SelectedGroupsListViewOnItemClick(int position)
        {
            // ElementAtOrDefault returns null for a stale or out-of-range position, which is
            // ignored.
            var selectedGroup = _selectedGroups.ElementAtOrDefault(position);

            if (selectedGroup == null)
            {
                return;
            }

            // The dictionary indexer expects every listed group to have a receivers entry, which
            // OnActivityResult and RemoveGroup maintain together.
            var receivers = _receiversDictionary[selectedGroup.GroupId];

            var intent = new Intent(this, typeof(GroupReceiversActivity));
            intent.PutExtra(IntentName.SelectedGroup, JsonConvert.SerializeObject(selectedGroup));
            intent.PutExtra(IntentName.SelectedReceivers, JsonConvert.SerializeObject(receivers));
            // The receivers screen uses request code 1 like group selection, so both results
            // arrive through the same branch of OnActivityResult.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivityForResult(intent, 1);
        }

        private void BtnAddGroupOnClick(object sender, EventArgs e)
        {
            // When every available group is already selected, e.g. _groupsCount 3 and three groups
            // listed, the tap does nothing; the Count > 0 check keeps the initial _groupsCount of
            // 0 from matching an empty list.
            if (_selectedGroups.Count > 0 && _groupsCount == _selectedGroups.Count)
            {
                return;
            }

            // The limit is checked before opening the picker, so reaching MaxGroupsCount shows an
            // alert instead.
            if (_selectedGroups.Count >= MessageHelper.MaxGroupsCount)
            {
                AlertHelper.CreateDefaultAlertController(this, AppResources.Common_Info,
                    AppResources.NewMessage_TooManyGroups, null);
                return;
            }

            var intent = new Intent(this, typeof(GroupSelectionActivity));
            intent.PutExtra(IntentName.SelectedParticipant, JsonConvert.SerializeObject(_employeeInfo));
            // The ids already chosen are passed along to the group-selection screen.
            intent.PutExtra(IntentName.SelectedGroupsIds, JsonConvert.SerializeObject(_selectedGroups.Select(x => x.GroupId)));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivityForResult(intent, 1);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only an accepted result from request code 1 is handled; both child screens use that
            // code.
            if (requestCode != 1 || resultCode != Result.Ok)
            {
                return;
            }

            var selectedGroupStr = data.Extras.GetString(IntentName.SelectedGroup);
            var selectedGroupReceivers = data.Extras.GetString(IntentName.SelectedReceivers);

            // Both the group and its receivers are required; a result missing either leaves the
            // selection unchanged, though the adapter may still be refreshed below.
            if (selectedGroupStr != null && selectedGroupReceivers != null)
            {
                var group = JsonConvert.DeserializeObject<GroupSelectionViewModel>(selectedGroupStr);
                var receivers = JsonConvert.DeserializeObject<List<GroupReceiverViewModel>>(selectedGroupReceivers);

                // The groups count is optional in the result, so a result without it keeps the
                // last known value.
                if (!string.IsNullOrEmpty(data.Extras.GetString(IntentName.GroupsCount)))
                {
                    _groupsCount =
                        JsonConvert.DeserializeObject<int>(data.Extras.GetString(IntentName.GroupsCount));
                }

                if (group != null && receivers != null)
                {
                    // The list and the dictionary are handed over together so the group and its
                    // receivers stay paired.
                    MessageHelper.AddSelectedGroupReceivers(_selectedGroups, _receiversDictionary, group,
                        receivers);
                }
                
                SetParentsWithoutAppCount();
            }

            if (_selectedGroups.Count > 0)
            {
                // The adapter and swipe helper are created once, on the first non-empty selection,
                // because the adapter holds the same _selectedGroups list; later results only need
                // a refresh.
                if (_adapter == null)
                {
                    _adapter = new SelectedGroupsListAdapter(_selectedGroups, SelectedGroupsListViewOnItemClick);
                    _selectedGroupsListView.SetAdapter(_adapter);

                    // Swipes on a selected group call RemoveGroup with the adapter position.
                    var touchHelper = new ItemTouchHelper(
                        new GroupsTouchHelper(this, RemoveGroup));
                    touchHelper.AttachToRecyclerView(_selectedGroupsListView);
                }
                else
                {
                    _adapter.NotifyDataSetChanged();
                }
            }
        }

        private void SetParentsWithoutAppCount()
        {
            // Example: two groups with three selected parents without the app in total give 3,
            // which is formatted into the banner text in upper case and makes the alternatives row
            // visible; 0 hides it.
            var nrOfParentsWithoutApp = _receiversDictionary.SelectMany(x => x.Value).SelectMany(x => x.Parents)
                .Count(x => x.IsSelected && x.AppNotActivated);

            if (nrOfParentsWithoutApp > 0)
            {
                _withoutAppTxtView.Text = string.Format(AppResources.NewMessage_ReceiversWithoutApp, nrOfParentsWithoutApp)
                    .ToUpper();
                _alternativesLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                _alternativesLayout.Visibility = ViewStates.Gone;
            }
        }

        private void RemoveGroup(int position)
        {
            var selectedGroup = _selectedGroups.ElementAtOrDefault(position);

            if (selectedGroup == null)
            {
                return;
            }
            
            // The group is removed from both the list and the dictionary so counts and send
            // payloads no longer include its receivers.
            _selectedGroups.RemoveAt(position);
            _receiversDictionary.Remove(selectedGroup.GroupId);
            
            // A full refresh is used, and the without-app banner is recalculated because the
            // removed group's parents no longer count.
            _adapter.NotifyDataSetChanged();
            
            SetParentsWithoutAppCount();
        }
        
        private void HideSoftKeyboard(Activity activity)
        {
            var inputMethodManager =
                (InputMethodManager) activity?.GetSystemService(Context.InputMethodService);

            // The keyboard is hidden through the window token of the focused view; with no focused
            // view nothing is done.
            if (activity?.CurrentFocus != null)
            {
                inputMethodManager?.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, 0);
            }
        }

        /// <summary>
        /// async void because it is used as the adapter's attachment click handler; every exception
        /// is handled inside so none escapes to the caller.
        /// </summary>
        private async void DownloadAndOpenAttachment(string fileName, int fileId, Guid messageId)
        {
            _progressBar.Visibility = ViewStates.Visible;

            try
            {
                // The wait is tied to the shared TaskCompletionSource that
                // OnRequestPermissionsResult completes; a false result returns early and the
                // finally block still hides the progress bar.
                var permissionResult =
                    await AttachmentService.CheckAndWaitForPermissions(this, _permissionsTaskCompletionSource);

                if (permissionResult == false)
                {
                    return;
                }

                var attachmentContentDto = await ExecuteWithExceptionHandlingAsync(() => FileService.GetAttachmentContent(fileId, messageId));

                var fileUri = AttachmentService.SaveAttachment(this, attachmentContentDto, fileName);

                // When saving yields no uri and the service is the concrete AttachmentService, a
                // content uri is built for the stored file through the app's FileProvider, whose
                // authority is the package name plus ".fileprovider".
                if (fileUri == null)
                {
                    if (AttachmentService is AttachmentService attachmentService)
                    {
                        var archiveFile = new Java.IO.File(attachmentService.GetPath(fileName));
                        archiveFile.SetReadable(true);
                        fileUri = FileProvider.GetUriForFile(this, PackageName + ".fileprovider", archiveFile);
                    }
                }

                AttachmentService.OpenAttachment(this, fileUri, attachmentContentDto.ContentType);
            }
            catch (ActivityNotFoundException)
            {
                AlertHelper.CreateDefaultAlertController(this, AppResources.Common_Error,
                    AppResources.Error_AttachmentCannotBeOpened);
            }
            catch (Exception exception)
            {
                // Other failures are reported to App Center with a tag naming this screen before
                // the generic error alert is shown.
                var properties = new Dictionary<string, string> {{"Type", "Handled in NewGroupMessageActivity"}};
                Crashes.TrackError(exception, properties);
                AlertHelper.CreateDefaultAlertController(this, AppResources.Common_Error,
                    AppResources.Error_popup_text);
            }
            finally
            {
                _progressBar.Visibility = ViewStates.Gone;
            }
        }
    }
}
