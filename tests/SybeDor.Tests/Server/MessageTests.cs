/*
 * Jobs 10 to 12 against the server: messages, group messages and notifications, the group
 * conversations, and an attachment of a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using SybeDor.Core.Data.Dto;
using SybeDor.Core.Models.GroupMessages;
using SybeDor.Core.Service;
using SybeDor.EmployeeApp.Core.Services;
using Xunit;

namespace SybeDor.Tests.Server
{
    [Collection("Server")]
    public class MessageTests : ServerFixture
    {
        /// <summary>
        /// Each read of this property builds a new service, so the tests copy it once into a local.
        /// </summary>
        private EmployeeMessageService Messages => new EmployeeMessageService(Connection, Storage);

        [Fact]
        public async Task SentMessageIsListedAndInTheConversation()
        {
            await SignIn();
            var messages = Messages;

            // The snapshot is taken before the send, so the unread counts can be compared
            // afterwards.
            var before = await messages.GetLatestMessages();
            // A fresh message id keeps this message apart from the messages already on the server.
            var sent = await messages.SendMessage(new SendMessageDto
            {
                IdMessage = Guid.NewGuid(), Title = "Sykdom", Text = "God bedring til Jonas!", PupilId = 11,
                MessageReceiverIds = new List<int> { 22 }, SentDate = DateTime.Now, SchoolId = ServerFixture.Fjellheim
            });
            // Index 0 is expected to be the newest entry, which is the message just sent to parent
            // 22.
            var latest = (await messages.GetLatestMessages()).MessagesList[0];
            // Opening the conversation is expected to mark its messages read. This is why the list
            // on the next line is fetched after it.
            var conversation = await messages.GetConversationWithParent(11, 22);
            var after = await messages.GetLatestMessages();

            Assert.Contains(before.MessagesList, m => m.ParticipantId == 20 && m.PupilName == "Emma Larsen");
            Assert.True(sent);
            Assert.Equal(("God bedring til Jonas!", 22, "Anne Dahl", true), (latest.Text, latest.ParticipantId, latest.ParentName, latest.SentByMe));
            // The conversation runs oldest first: it starts with the parent's earlier message and
            // ends with the one just sent.
            Assert.Equal(("Jonas er syk i dag.", "God bedring til Jonas!"), (conversation.ParentMessages[0].Text, conversation.ParentMessages.Last().Text));
            // The unread count falls by exactly the conversation's unread count. An example: 5
            // before and 2 in the conversation gives 3 after.
            Assert.Equal(before.UnreadMessages - conversation.UnreadMesages, after.UnreadMessages);
            // Conversations with other employees are listed through their own call. Participant 3
            // is an employee here, not a parent.
            Assert.Contains((await messages.GetLatestParticipantsMessages()).MessagesList, m => m.ParticipantId == 3);
            Assert.Equal("Teammotet flyttes til torsdag.", (await messages.GetConversationWithEmployee(3)).ParentMessages.Single().Text);
            // The SMS setting is per school: on for the first school and off for the second.
            Assert.True(await messages.GetIfSmsIsActivatedInSchool(ServerFixture.Fjellheim));
            Assert.False(await messages.GetIfSmsIsActivatedInSchool(ServerFixture.Sjoside));
        }

        [Fact]
        public async Task GroupMessageIsListedWithItsReceivers()
        {
            await SignIn();
            var messages = Messages;
            var id = Guid.NewGuid();
            SendGroupMessageDto Message(Guid school, int alternative, Dictionary<int, List<int>> receivers) => new SendGroupMessageDto
            {
                SchoolId = school, MessageId = id, Title = "Beskjed", Text = "Husk gymtoy i morgen.", SentDate = DateTime.Now,
                AlternativeForReceiversWithoutApp = alternative, MessageReceiversIdsDictionary = receivers
            };

            // The dictionary maps each key to a list of receiver ids. Here those ids are 20 and 21
            // under key 10, and 22 under key 11.
            var sent = await messages.SendGroupMessage(Message(ServerFixture.Fjellheim, 0,
                new Dictionary<int, List<int>> { { 10, new List<int> { 20, 21 } }, { 11, new List<int> { 22 } } }));
            // Alternative 2 is aimed at the school whose SMS is off, and this send is expected to
            // return false.
            var bySms = await messages.SendGroupMessage(Message(ServerFixture.Sjoside, 2, new Dictionary<int, List<int>> { { 13, new List<int> { 23 } } }));
            var rows = (await messages.GetLatestMessages()).MessagesList.Where(m => m.IdMessage == id);
            var receivers = await messages.GetReceiversGroupList(id);

            Assert.True(sent);
            Assert.False(bySms); // that school sends no SMS
            // The ids are sorted before comparing because the listing order isn't fixed. Only the
            // first send's three receivers appear.
            Assert.Equal(new[] { 20, 21, 22 }, rows.Select(r => r.ParticipantId).OrderBy(p => p));
            // The receivers list is compared in its own order, with no sorting.
            Assert.Equal(new[] { "Hilde Larsen", "Tor Larsen", "Anne Dahl" }, receivers.Select(r => r.ReceiverFullName));
            Assert.All(receivers, r => Assert.Null(r.MessageReadDate));
        }

        [Fact]
        public async Task NotificationMarkedReadStaysRead()
        {
            await SignIn();
            var messages = Messages;

            // Single throws unless exactly one notification is unread at the start.
            var unread = (await messages.GetLatestEmployeeNotifications()).Single(n => n.ReadDate == null);
            var left = await messages.MarkNotificationAsRead(unread.MessageId);
            var leftAgain = await messages.MarkNotificationAsRead(unread.MessageId);
            var fromTor = await messages.GetNotificationsFromParticipant(21);

            // Both calls return 0, so marking an already read notification again gives the same
            // answer and no error.
            Assert.Equal((0, 0), (left, leftAgain));
            Assert.NotNull((await messages.GetLatestEmployeeNotifications()).Single(n => n.MessageId == unread.MessageId).ReadDate);
            // Participant 21 is expected to have two notifications, none of them unread, and no
            // way to be sent a message.
            Assert.Equal((2, 0, false), (fromTor.Messages.Count, fromTor.UnreadMesagesCount, fromTor.CanSendMessage));
        }

        [Fact]
        public async Task ConversationIsCreatedListedAnsweredAndRead()
        {
            await SignIn();
            var conversations = new ConversationService(Connection, Storage);
            // The local builder makes a request for a conversation about one pupil with a single
            // parent.
            CreateConversationFromEmployeeWithConcerningPupilDto Meeting(int pupil, int parent) => new CreateConversationFromEmployeeWithConcerningPupilDto
            {
                Message = "Foreldremote neste uke",
                CreateConversationWithConcerningPupilModels = new List<CreateConversationWithConcerningPupilDto>
                {
                    new CreateConversationWithConcerningPupilDto { ConcerningPersonId = pupil, ParticipantPersonBaseIds = new List<int> { parent } }
                }
            };

            var created = await conversations.CreateConversation(Meeting(11, 22));
            // list[0] is expected to be the conversation just created, so the reply and the fetch
            // below both go to it.
            var list = await conversations.GetConversationsByOrganizationId();
            var replied = await conversations.ReplyToConversation(new ReplyToConversationDto { ConversationId = list[0].ConversationId, Message = "Klokken 18." });
            var opened = await conversations.GetConversationById(list[0].ConversationId);
            var trip = await conversations.GetConversationById(list.Single(c => c.Title == "Klassetur").ConversationId);

            Assert.True(await conversations.AreGroupMessagesActivatedInEmployeeApp());
            Assert.True(created && replied);
            Assert.Equal(("Foreldremote neste uke", "Jonas Dahl"), (list[0].Title, list[0].ConcerningPupils));
            Assert.Equal(new[] { "Foreldremote neste uke", "Klokken 18." }, opened.Messages.Select(m => m.Message));
            Assert.Equal(new[] { "Kari Nordmann", "Anne Dahl" }, opened.Participants);
            // LastReadBy holds the readers' initials, not their full names.
            Assert.Equal(new[] { "HL" }, trip.Messages[0].LastReadBy);
            Assert.Equal(0, (await conversations.GetConversationsByOrganizationId()).Single(c => c.Title == "Klassetur").UnreadMessageCount);
            // Changing the stored school id makes the service's next call act for the second
            // school, where creating a conversation must also succeed.
            Storage.SetStorageValue(AppData.Globals.SelectedSchoolId, ServerFixture.Sjoside.ToString());
            Assert.True(await conversations.CreateConversation(Meeting(13, 23)));
        }

        [Fact]
        public async Task AttachmentOfAMessageIsFetched()
        {
            await SignIn();
            var files = new FileService(Connection, Storage);

            // The ?. skips messages whose Attachments is null. Single requires exactly one message
            // in that conversation to carry a file.
            var message = (await Messages.GetConversationWithParent(10, 20)).ParentMessages.Single(m => m.Attachments?.Count > 0);
            var file = message.Attachments.Single();
            var content = await files.GetAttachmentContent(file.FileId, message.IdMessage);

            Assert.Equal("text/plain", content.ContentType);
            // The number of bytes fetched must match the Size recorded on the attachment.
            Assert.Equal(file.Size, content.FileContent.Length);
            Assert.StartsWith("Time hos tannlegen", Encoding.UTF8.GetString(content.FileContent));
            // An id that doesn't exist should fail with an HttpRequestException rather than return
            // empty content.
            await Assert.ThrowsAsync<HttpRequestException>(() => files.GetAttachmentContent(file.FileId + 1, message.IdMessage));
        }
    }
}
