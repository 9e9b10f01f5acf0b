/*
 * Issue 7's jobs through the app's own screens on the stand-in device against the school API
 * stand-in (data.json): the messages tab's conversations, notifications, group conversations and
 * attachments, and the new group message.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Device;
using SybeDor.EmployeeApp.Core.Helpers;
using SybeDor.EmployeeApp.Core.Services;
using SybeDor.Translations;
using Xunit;

namespace SybeDor.Tests.Messages
{
    [Collection("Messages")]
    public class MessagesTabTests
    {
        [Fact]
        public async Task Conversation_with_a_parent_is_read_answered_and_shows_who_read_it()
        {
            await using var app = await AppSession.Start();
            var row = app.Row("Anne Dahl");
            Assert.Contains($"{AppSession.Text(nameof(AppResources.Common_Messages))} (5)", app.Screen);
            Assert.Contains("\"15.12.2026\"", row);
            Assert.Contains("tvArticleCounter TextView \"1\"", row);
            Assert.Contains("tvPupilName TextView \"Jonas Dahl\"", row);

            Assert.Contains("\"Sykdom - Jonas er syk i dag.\"", app.Do("tap Anne Dahl"));
            Assert.Contains("ReceiversCount TextView \"2 ", app.Screen);
            app.Do("tap ReceiversCount");
            Assert.Contains(AppSession.Text(nameof(AppResources.Message_Unseen)), app.Row("Ingrid Berg"));
            Assert.DoesNotContain(AppSession.Text(nameof(AppResources.Message_Unseen)), app.Row("Kari Nordmann"));
            Assert.DoesNotContain("-- dialog", app.Do("tap btnDone"));
            Assert.Contains("\"Sykdom - God bedring!\"", app.Do("type sendMessageInputTxtView God bedring!", "tap sendMessageBtn"));

            app.Do("back");
            Assert.Contains($"{AppSession.Text(nameof(AppResources.Common_Messages))} (4)", app.Screen);
            Assert.DoesNotContain("tvArticleCounter", app.Row("Anne Dahl"));
            Assert.Contains("\"Sykdom - God bedring!\"", app.Row("Anne Dahl"));
            app.Do("back");
            Assert.Contains("tvMessageCounter TextView \"4\"", app.Row("Fjellheim skole"));
        }

        [Fact]
        public async Task Opened_notification_is_marked_read_on_the_server()
        {
            await using var app = await AppSession.Start();
            app.Do("pick tab_layout 1");
            Assert.Contains("tvArticleCounter", app.Row("Emma var syk i gaar."));

            var screen = app.Do("pick messagesListView 0");
            var notifications = await new EmployeeMessageService(app.Server.Connection, app.Server.Storage).GetLatestEmployeeNotifications();

            Assert.Contains("participantName TextView \"Tor Larsen\"", screen);
            Assert.Contains("\"Fravaer - Emma var syk i gaar.\"", screen);
            Assert.NotNull(notifications.Single(x => x.Text == "Emma var syk i gaar.").ReadDate);
        }

        [Fact]
        public async Task Group_conversation_is_read_and_answered()
        {
            await using var app = await AppSession.Start();
            app.Do("pick tab_layout 2");
            Assert.Contains("tvArticleCounter TextView \"1\"", app.Row("Klassetur"));

            var screen = app.Do("pick messagesListView 0");
            Assert.Contains("participantName TextView \"Klassetur\"", screen);
            Assert.Contains("\"Flott, Emma gleder seg!\"", screen);
            screen = app.Do("type sendMessageInputTxtView Vi gleder oss", "tap sendMessageBtn");
            Assert.Contains("\"Vi gleder oss\"", screen.Split("ConversationMessagesListView")[1].Split("[1]")[0]);

            app.Do("back");
            var row = app.Row("Klassetur");
            Assert.Contains("\"Vi gleder oss\"", row);
            Assert.DoesNotContain("tvArticleCounter", row);
        }

        [Fact]
        public async Task Attachment_is_saved_to_the_downloads_and_shown_in_the_viewer()
        {
            await using var app = await AppSession.Start();
            app.Do("tap Hilde Larsen");

            var screen = app.Do("tap timekort.txt");

            Assert.StartsWith("== Viewer", screen);
            Assert.Contains("type: text/plain", screen);
            Assert.Equal("Time hos tannlegen onsdag 16. desember kl. 10.00.\n",
                File.ReadAllText(Path.Combine(DeviceHost.DataDirectory, "Downloads", "timekort.txt")));
        }

        [Fact]
        public async Task New_group_message_goes_to_the_chosen_receivers_by_sms()
        {
            await using var app = await AppSession.Start();
            app.Do("tap NewMessageButton", "tap btnAddGroup", "tap 5A", "tap wholeGroupSwitch", "tap button_done");
            app.Do("tap btnAddGroup", "tap Matematikk 5", "pick group_receivers_listview 0", "tap chbSelectMember", "tap button_done");
            Assert.Contains("\"Matematikk 5\"", app.Row("Matematikk 5"));
            Assert.Contains("\"1 ", app.Row("Matematikk 5"));

            var screen = app.Do("swipe selectedGroupsListView 1", "pick tab_layout 2");
            Assert.DoesNotContain("Matematikk 5", screen);
            Assert.Contains("[2]* SMS", screen);
            screen = app.Do("type sendMessageInputTxtView Husk gymtoy", "tap sendMessageBtn");
            Assert.Contains("Husk gymtoy\"", screen.Split("ConversationMessagesListView")[1]);

            app.Do("back");
            Assert.Contains("Husk gymtoy", app.Row("Tor Larsen"));
            Assert.Contains("Husk gymtoy", app.Row("Anne Dahl"));
        }

        [Theory]
        [InlineData("", false)]
        [InlineData("<b>Husk gymtoy</b>", true)]
        public async Task Empty_or_tagged_text_is_not_sent(string text, bool alert)
        {
            await using var app = await AppSession.Start();
            app.Do("tap NewMessageButton", "tap btnAddGroup", "tap 5A", "tap wholeGroupSwitch", "tap button_done");

            var screen = app.Do($"type sendMessageInputTxtView {text}", "tap sendMessageBtn");

            Assert.DoesNotContain("[0]", screen.Split("ConversationMessagesListView")[1]);
            Assert.Equal(alert, screen.Contains(AppSession.Text(nameof(AppResources.Conversation_ErrorIllegalCharacters))));
        }

        [Fact]
        public async Task Sent_per_pupil_it_makes_a_group_conversation_for_each_pupil()
        {
            await using var app = await AppSession.Start();
            app.Do("tap NewMessageButton", "tap btnAddGroup", "tap 5A", "tap wholeGroupSwitch", "tap button_done");

            var screen = app.Do("tap SwitchGroupMessage", "type sendMessageInputTxtView Tur til museet", "tap sendMessageBtn");
            Assert.Contains(AppSession.Text(nameof(AppResources.GroupConversation_MessageWasSent)), screen);

            app.Do("tap OK", "pick tab_layout 2");
            Assert.Contains("Tur til museet", app.Row("Emma Larsen"));
            Assert.Contains("Tur til museet", app.Row("Jonas Dahl"));
        }

        [Fact]
        public async Task More_groups_than_the_maximum_are_refused()
        {
            await using var app = await AppSession.Start();
            // The device runs the app in a load context of its own: its MessageHelper is set.
            var maxGroups = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(DeviceHost.TopActivity.GetType().Assembly).Assemblies
                .First(a => a.GetName().Name == "SybeDor.EmployeeApp.Core").GetType(typeof(MessageHelper).FullName).GetField(nameof(MessageHelper.MaxGroupsCount));
            var max = maxGroups.GetValue(null);
            maxGroups.SetValue(null, 1);
            try
            {
                app.Do("tap NewMessageButton", "tap btnAddGroup", "tap 5A", "tap wholeGroupSwitch", "tap button_done");

                var screen = app.Do("tap btnAddGroup");

                Assert.StartsWith("== NewGroupMessageActivity", screen);
                Assert.Contains(AppSession.Text(nameof(AppResources.NewMessage_TooManyGroups)), screen);
            }
            finally
            {
                maxGroups.SetValue(null, max);
            }
        }
    }
}
