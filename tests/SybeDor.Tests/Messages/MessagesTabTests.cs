/*
 * Issue 7's jobs through the app's own screens on the stand-in device against the school API
 * stand-in (data.json): the messages tab's conversations, notifications, group conversations and
 * attachments, and the new group message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Device;
using SybeDor.Core.Data.Dto;
using SybeDor.Core.Helper;
using SybeDor.Core.Service.StorageService;
using SybeDor.EmployeeApp.Core.Helpers;
using SybeDor.EmployeeApp.Core.Services;
using SybeDor.Tests.App;
using SybeDor.Tests.Server;
using SybeDor.Translations;
using Xunit;

namespace SybeDor.Tests.Messages
{
    [Collection("App")]
    public class MessagesTabTests : AppFixture
    {
        /// <summary>Signs in (PIN 111111) and opens Fjellheim's main tabs, whose first is the messages tab.</summary>
        private void Open()
        {
            SignIn("111111");
            Do("tap Fjellheim skole");
        }

        /// <summary>The employee's messages, as the Core on another of her phones reads them, with the tokens of the app.</summary>
        private static EmployeeMessageService Messages()
        {
            var storage = new StorageService();
            // The client and the service share one StorageService, which reads the same device
            // storage the app wrote at sign-in.
            return new EmployeeMessageService(new BravitixMobileClientConnectionEmployeeApp(storage, new BravitixMobileHttpClient()), storage);
        }

        [Fact]
        public async Task ConversationWithAParentIsReadAnsweredAndShowsWhoReadIt()
        {
            Open();
            // The row is read before the conversation is opened, so it still shows the unread
            // counter.
            var row = Row("Anne Dahl");
            // The tab title carries the unread total, which drops from 5 to 4 once this
            // conversation is read.
            Assert.Contains($"{Text(nameof(AppResources.Common_Messages))} (5)", Screen);
            Assert.Contains("\"15.12.2026\"", row);
            Assert.Contains("tvArticleCounter TextView \"1\"", row);
            Assert.Contains("tvPupilName TextView \"Jonas Dahl\"", row);

            // Messages are shown as the conversation title and the text, joined with " - ".
            Assert.Contains("\"Sykdom - Jonas er syk i dag.\"", Do("tap Anne Dahl"));
            Assert.Contains("ReceiversCount TextView \"2 ", Screen);
            Do("tap ReceiversCount");
            Assert.Contains(Text(nameof(AppResources.Message_Unseen)), Row("Ingrid Berg"));
            Assert.DoesNotContain(Text(nameof(AppResources.Message_Unseen)), Row("Kari Nordmann"));
            // Done closes the receivers list, so the screen that follows must hold no dialog.
            Assert.DoesNotContain("-- dialog", Do("tap btnDone"));
            // The reply shows with the conversation's title in front, just like the received
            // message.
            Assert.Contains("\"Sykdom - God bedring!\"", Do("type sendMessageInputTxtView God bedring!", "tap sendMessageBtn"));

            Do("back");
            Assert.Contains($"{Text(nameof(AppResources.Common_Messages))} (4)", Screen);
            Assert.DoesNotContain("tvArticleCounter", Row("Anne Dahl"));
            Assert.Contains("\"Sykdom - God bedring!\"", Row("Anne Dahl"));

            // A message from her other phone shows when the conversation is pulled past its end twice.
            Do("tap Anne Dahl");
            // The message is sent through the Core service, not the screens, so the open
            // conversation learns of it only by fetching again.
            await Messages().SendMessage(new SendMessageDto { IdMessage = Guid.NewGuid(), Title = "Sykdom", Text = "Hilsen Kari", PupilId = 11,
                MessageReceiverIds = new List<int> { 22 }, SentDate = DateTime.Now, SchoolId = ServerFixture.Fjellheim });
            Assert.DoesNotContain("Hilsen Kari", Do("scroll ConversationMessagesListView"));
            Assert.Contains("\"Sykdom - Hilsen Kari\"", Do("scroll ConversationMessagesListView"));
            Do("back", "back");
            // The school row's counter matches the tab total after the conversation was read.
            Assert.Contains("tvMessageCounter TextView \"4\"", Row("Fjellheim skole"));
        }

        [Fact]
        public async Task OpenedNotificationIsMarkedReadOnTheServer()
        {
            Open();
            // Tab 1 holds the notifications and tab 2 the group conversations.
            Do("pick tab_layout 1");
            Assert.Contains("tvArticleCounter", Row("Emma var syk i gaar."));

            var screen = Do("pick messagesListView 0");
            // The notifications are fetched only after the item was opened, so a set ReadDate
            // shows the open was reported to the server.
            var notifications = await Messages().GetLatestEmployeeNotifications();

            Assert.Contains("participantName TextView \"Tor Larsen\"", screen);
            Assert.Contains("\"Fravaer - Emma var syk i gaar.\"", screen);
            Assert.NotNull(notifications.Single(x => x.Text == "Emma var syk i gaar.").ReadDate);
        }

        [Fact]
        public void GroupConversationIsReadAndAnswered()
        {
            Open();
            Do("pick tab_layout 2");
            Assert.Contains("tvArticleCounter TextView \"1\"", Row("Klassetur"));

            var screen = Do("pick messagesListView 0");
            Assert.Contains("participantName TextView \"Klassetur\"", screen);
            Assert.Contains("\"Flott, Emma gleder seg!\"", screen);
            screen = Do("type sendMessageInputTxtView Vi gleder oss", "tap sendMessageBtn");
            // The reply is searched only in the list's first item, the text between the list's
            // name and the next item marker.
            Assert.Contains("\"Vi gleder oss\"", screen.Split("ConversationMessagesListView")[1].Split("[1]")[0]);

            Do("back");
            var row = Row("Klassetur");
            Assert.Contains("\"Vi gleder oss\"", row);
            Assert.DoesNotContain("tvArticleCounter", row);
        }

        [Fact]
        public void AttachmentIsSavedToTheDownloadsAndShownInTheViewer()
        {
            Open();
            Do("tap Hilde Larsen");

            var screen = Do("tap timekort.txt");

            Assert.StartsWith("== Viewer", screen);
            Assert.Contains("type: text/plain", screen);
            // Opening the attachment writes it under Downloads in the device data folder with its
            // exact content.
            Assert.Equal("Time hos tannlegen onsdag 16. desember kl. 10.00.\n",
                File.ReadAllText(Path.Combine(DeviceHost.DataDirectory, "Downloads", "timekort.txt")));
        }

        [Fact]
        public void NewGroupMessageGoesToTheChosenReceiversBySms()
        {
            Open();
            // Reply makes the named call answer 500 with an empty body; setting it back to null
            // restores normal answers.
            Reply = ("GetGroupMembersV2", 500, "");
            Assert.Contains(Text("Error_popup_text"), Do("tap NewMessageButton", "tap btnAddGroup", "tap 5A"));
            Reply = null;
            Do("tap OK", "back");
            // The first group takes all its members; the second takes just the first member, which
            // is why its row shows a count starting with 1.
            Do("tap btnAddGroup", "tap 5A", "tap wholeGroupSwitch", "tap button_done");
            Do("tap btnAddGroup", "tap Matematikk 5", "pick group_receivers_listview 0", "tap chbSelectMember", "tap button_done");
            Assert.Contains("\"Matematikk 5\"", Row("Matematikk 5"));
            Assert.Contains("\"1 ", Row("Matematikk 5"));

            // Swiping removes the second group, which then no longer appears, and the starred tab
            // entry shows the SMS tab is picked.
            var screen = Do("swipe selectedGroupsListView 1", "pick tab_layout 2");
            Assert.DoesNotContain("Matematikk 5", screen);
            Assert.Contains("[2]* SMS", screen);
            screen = Do("type sendMessageInputTxtView Husk gymtoy", "tap sendMessageBtn");
            Assert.Contains("Husk gymtoy\"", screen.Split("ConversationMessagesListView")[1]);

            Do("back");
            // The sent text shows in the conversation rows of two different receivers.
            Assert.Contains("Husk gymtoy", Row("Tor Larsen"));
            Assert.Contains("Husk gymtoy", Row("Anne Dahl"));
        }

        [Theory]
        [InlineData("", false)]
        [InlineData("<b>Husk gymtoy</b>", true)]
        public void EmptyOrTaggedTextIsNotSent(string text, bool alert)
        {
            Open();
            Do("tap NewMessageButton", "tap btnAddGroup", "tap 5A", "tap wholeGroupSwitch", "tap button_done");

            var screen = Do($"type sendMessageInputTxtView {text}", "tap sendMessageBtn");

            // No item in the conversation list means nothing was sent; only the tagged text raises
            // the illegal-characters alert, while the empty text is dropped without one.
            Assert.DoesNotContain("[0]", screen.Split("ConversationMessagesListView")[1]);
            Assert.Equal(alert, screen.Contains(Text(nameof(AppResources.Conversation_ErrorIllegalCharacters))));
        }

        [Fact]
        public void SentPerPupilItMakesAGroupConversationForEachPupil()
        {
            Open();
            Do("tap NewMessageButton", "tap btnAddGroup", "tap 5A", "tap wholeGroupSwitch", "tap button_done");

            // With the switch on, one send produces a group conversation for each pupil, as the
            // pupil-named rows below show.
            var screen = Do("tap SwitchGroupMessage", "type sendMessageInputTxtView Tur til museet", "tap sendMessageBtn");
            Assert.Contains(Text(nameof(AppResources.GroupConversation_MessageWasSent)), screen);

            Do("tap OK", "pick tab_layout 2");
            Assert.Contains("Tur til museet", Row("Emma Larsen"));
            Assert.Contains("Tur til museet", Row("Jonas Dahl"));
        }

        [Fact]
        public void MoreGroupsThanTheMaximumAreRefused()
        {
            Open();
            // The device runs the app in a load context of its own: its MessageHelper is set.
            var maxGroups = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(DeviceHost.TopActivity.GetType().Assembly).Assemblies
                .First(a => a.GetName().Name == "SybeDor.EmployeeApp.Core").GetType(typeof(MessageHelper).FullName).GetField(nameof(MessageHelper.MaxGroupsCount));
            var max = maxGroups.GetValue(null);
            // A limit of 1 lets the first group in, so the next tap on add must be refused.
            maxGroups.SetValue(null, 1);
            try
            {
                Do("tap NewMessageButton", "tap btnAddGroup", "tap 5A", "tap wholeGroupSwitch", "tap button_done");

                var screen = Do("tap btnAddGroup");

                // The refusal keeps the screen on the new group message activity and shows the
                // too-many-groups text there.
                Assert.StartsWith("== NewGroupMessageActivity", screen);
                Assert.Contains(Text(nameof(AppResources.NewMessage_TooManyGroups)), screen);
            }
            finally
            {
                // Puts the limit back even when an assertion fails, so later tests see the real
                // maximum.
                maxGroups.SetValue(null, max);
            }
        }
    }
}
