/*
 * Stands in for the school's web API: the calls under /webapi/{municipality}/ that the app's Core
 * makes, for the person whose access token came with the call. A school named in a call must be in
 * the token's municipality and have the caller on its staff (else 404 / 403); a pupil must be in
 * one of the caller's groups there. Absence is saved and removed per pupil and day, with the
 * status decided here (outside the school year, outside the pupil's lessons that day, nothing to
 * remove). Messages sent appear in the lists and conversations of both sides; opening a
 * conversation marks what it holds as read, so the unread counts follow.
 */
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace SchoolApi
{
    public static class Api
    {
        private const int OutsideSchoolSchedule = 1, OutsideSchoolYear = 2, NoAbsenceFound = 3;

        public static void Map(WebApplication app, Db db)
        {
            void Get(string path, Func<HttpContext, Access, object> handler) =>
                app.MapGet("/webapi/{municipality}/" + path, (HttpContext c) => Server.Json(handler(c, Server.Me(c))));
            // A block with a return: an async expression lambda would be taken as a RequestDelegate and its reply dropped.
            void Post(string path, Func<Access, JToken, object> handler) =>
                app.MapPost("/webapi/{municipality}/" + path, async (HttpContext c) => { return Server.Json(handler(Server.Me(c), await Server.Body(c.Request))); });

            int Id(Access me) => me.Grant.Person.Id;
            IEnumerable<Group> MyGroups(School s, int me) => db.GroupsOf(s).Where(g => g.Employees.Contains(me) || g.Responsible.Contains(me));
            Group MyGroup(HttpContext c, Access me) =>
                MyGroups(db.SchoolOf(me, c.Request.Query["schoolId"]), Id(me)).FirstOrDefault(g => g.Id == QueryGuid(c, "groupId")) ?? throw new Fail(404);
            Person MyPupil(School s, Access me, int pupil) =>
                MyGroups(s, Id(me)).Any(g => g.Pupils.Contains(pupil)) ? db.Person(pupil) : throw new Fail(403);
            string Name(int person) => db.Person(person).Name;

            // The user

            Get("User/GetCurrentUserDetails", (c, me) =>
            {
                var p = me.Grant.Person;
                return new { Id = p.Guid, p.FirstName, p.LastName, p.Email, MobilePhoneNumber = p.Phone };
            });
            Func<Access, JToken, object> LoginInfo(string app) => (me, body) =>
            {
                if (string.IsNullOrEmpty((string)body["OsType"]))
                    throw new Fail(400);
                me.Grant.Person.LoginInfo[app] = body;
                return true;
            };
            Post("User/UpdateEmployeeLoginInformation", LoginInfo("employee"));
            Post("User/UpdateLoginInformation", LoginInfo("parent"));
            object DeviceToken(Access me, JToken body)
            {
                var token = body.Type == JTokenType.String ? (string)body : null;
                if (string.IsNullOrWhiteSpace(token))
                    throw new Fail(400);
                if (!me.Grant.Person.DeviceTokens.Contains(token))
                    me.Grant.Person.DeviceTokens.Add(token);
                return true;
            }
            Post("User/UpdateEmployeeToken", DeviceToken);
            Post("User/UpdateDeviceToken", DeviceToken);
            Get("User/GetEmployeeAccessToLogin", (c, me) =>
                me.Grant.Person.Access && db.SchoolsIn(me.Municipality).Any(s => s.Employees.Contains(Id(me))));
            Get("User/GetUserAccessToLogin", (c, me) => db.SchoolsIn(me.Municipality).Any(s => db.IsParentIn(s, Id(me))));
            Get("User/GetCurrentUserSettings", (c, me) =>
            {
                var pupil = QueryInt(c, "pupilId");
                var school = db.SchoolsIn(me.Municipality).FirstOrDefault(s => db.IsPupilOf(s, pupil)) ?? throw new Fail(404);
                return school.Employees.Contains(Id(me)) || db.Person(pupil).Parents.Contains(Id(me)) ? school.Settings : throw new Fail(403);
            });
            Get("User/GetEmployeeSettings", (c, me) =>
            {
                var s = db.SchoolOf(me, c.Request.Query["schoolId"]);
                return new { IsAbsenceAvailable = s.Settings.GetValueOrDefault("IsAbsenceAvailable"), IsTimeTableAvailable = s.Settings.GetValueOrDefault("IsTimeTableAvailable") };
            });
            Get("User/AreGroupMessagesActivatedInEmployeeApp", (c, me) => db.MunicipalityNamed(me.Municipality).GroupMessages);

            // Schools and groups

            int Unread(School s, int me, bool notification) =>
                db.Messages.Count(m => m.School == s.Id && m.Notification == notification && UnreadBy(m, me));
            Get("EmployeeSchool/GetAllSchools", (c, me) => db.SchoolsIn(me.Municipality).Where(s => s.Employees.Contains(Id(me))).Select(s => new
            {
                s.Name,
                s.Id,
                UnreadMessagesCount = Unread(s, Id(me), false),
                UnreadNotificationsCount = Unread(s, Id(me), true),
                UnreadGroupMessagesCount = db.Conversations.Where(v => v.School == s.Id && v.Participants.Contains(Id(me)))
                    .Sum(v => v.Messages.Count(p => p.From != Id(me) && !p.ReadBy.Contains(Id(me))))
            }).ToList());
            Get("EmployeeGroups/GetEmployeeGroupsV2", (c, me) => MyGroups(db.SchoolOf(me, c.Request.Query["schoolId"]), Id(me))
                .Select(g => new { GroupId = g.Id, g.Name, GroupType = g.Type }).ToList());
            object Member(Person p, int role) => new
            {
                p.Id, p.FirstName, p.LastName, MemberRole = role,
                Parents = p.Parents.Select(db.Person).Select(x => new { ParentId = x.Id, x.FirstName, x.LastName, AppNotActivated = !x.App }).ToList()
            };
            Get("EmployeeGroups/GetGroupMembersV2", (c, me) =>
            {
                var g = MyGroup(c, me);
                return g.Pupils.Select(p => Member(db.Person(p), 1)).Concat(g.Employees.Select(p => Member(db.Person(p), 2)))
                    .Concat(g.Responsible.Select(p => Member(db.Person(p), 4))).ToList();
            });
            Get("EmployeeGroups/IsSmsEnabledInSchool", (c, me) => db.SchoolOf(me, c.Request.Query["schoolId"]).Sms);
            Get("EmployeeGroups/IsGroupMessagesEnabled", (c, me) => db.SchoolsIn(me.Municipality).Any(s => s.GroupMessages && s.Employees.Contains(Id(me))));

            // Absence

            List<Absence> AbsencesOf(Guid school, int pupil, DateTime day) =>
                db.Absences.Where(a => a.School == school && a.Pupil == pupil && a.Date == day.Date).ToList();
            Get("EmployeeAbsence/GetGroupMembers", (c, me) =>
            {
                var g = MyGroup(c, me);
                var day = QueryDay(c.Request.Query["selectedDay"]);
                return g.Pupils.Select(db.Person).Select(p =>
                {
                    var list = AbsencesOf(g.School, p.Id, day);
                    return new
                    {
                        p.Id, p.FirstName, p.LastName,
                        AbsenceDocumentation = list.Select(a => a.Documentation).ToList(),
                        AbsenceType = list.Any(a => a.Day) ? 2 : list.Any() ? 1
                            : db.ParentReports.Any(r => r.Pupil == p.Id && r.Date == day.Date) ? 3 : 0,
                        IsSelected = false
                    };
                }).ToList();
            });
            Get("EmployeeAbsence/GetPupilInformation", (c, me) =>
            {
                var s = db.SchoolOf(me, c.Request.Query["schoolId"]);
                var pupil = MyPupil(s, me, QueryInt(c, "pupilId"));
                var day = QueryDay(c.Request.Query["selectedDay"]);
                return new
                {
                    IsHourAbsenceAvailable = s.HourAbsence,
                    Sessions = db.SessionsOfPupil(s, pupil.Id, day),
                    s.AbsenceCodes,
                    RegisteredAbsences = AbsencesOf(s.Id, pupil.Id, day).Select(a => new
                    {
                        a.Id, a.Comment, DayAbsence = a.Day, MinutesAbsent = a.Minutes, SessionNumber = a.Session,
                        AbsenceDocumentation = a.Documentation, LastModifiedBy = Name(a.ModifiedBy)
                    }).ToList(),
                    AbsenceStartEndTimeModel = new
                    {
                        SchoolDayStartTime = s.Sessions.Keys.Min(n => s.Ticks(n, 0)),
                        SchoolDayEndTime = s.Sessions.Keys.Max(n => s.Ticks(n, 1))
                    }
                };
            });
            Func<Access, JToken, object> SaveAbsence(bool wholeDay) => (me, body) =>
            {
                var s = db.SchoolOf(me, (string)body["SchoolId"]);
                var day = ((DateTime?)body["AbsenceDate"] ?? throw new Fail(400)).Date;
                var pupils = (body["PupilIds"] ?? new JArray()).Select(x => MyPupil(s, me, (int)x).Id).Distinct().ToList();
                var hours = wholeDay ? null : (body["HourAbsences"] as JArray)?.ToList();
                var dayAbsence = body["DayAbsence"];
                if (pupils.Count == 0 || (wholeDay ? dayAbsence?.Type != JTokenType.Object : hours == null || hours.Count == 0))
                    throw new Fail(400);
                if (!s.InYear(day))
                    return OutsideSchoolYear;
                foreach (var pupil in pupils)
                {
                    var sessions = db.SessionsOfPupil(s, pupil, day);
                    if (sessions.Count == 0 || hours != null && hours.Any(h => !sessions.TryGetValue((int)h["SessionNumber"], out var length)
                                                                               || (int)h["MinutesAbsent"] <= 0 || (int)h["MinutesAbsent"] > length))
                        return OutsideSchoolSchedule;
                }
                foreach (var pupil in pupils)
                {
                    var sessions = db.SessionsOfPupil(s, pupil, day);
                    var replaced = hours?.Select(h => (int?)(int)h["SessionNumber"]).ToList();
                    db.Absences.RemoveAll(a => a.School == s.Id && a.Pupil == pupil && a.Date == day && (wholeDay || a.Day || replaced.Contains(a.Session)));
                    foreach (var item in hours ?? new List<JToken> { dayAbsence })
                        db.Absences.Add(new Absence
                        {
                            Id = db.Absences.Select(a => a.Id).DefaultIfEmpty().Max() + 1, Pupil = pupil, School = s.Id, Date = day, Day = wholeDay,
                            Session = wholeDay ? null : (int)item["SessionNumber"],
                            Minutes = wholeDay ? sessions.Values.Sum() : (int)item["MinutesAbsent"],
                            Documentation = (int?)item["AbsenceDocumentation"] ?? 0, Comment = (string)item["Comment"], ModifiedBy = Id(me)
                        });
                }
                return 0;
            };
            Post("EmployeeAbsence/SaveDayAbsence", SaveAbsence(true));
            Post("EmployeeAbsence/SaveHourAbsence", SaveAbsence(false));
            Post("EmployeeAbsence/RemoveAbsence", (me, body) =>
            {
                var s = db.SchoolOf(me, (string)body["SchoolId"]);
                var pupil = MyPupil(s, me, int.TryParse((string)body["PupilId"], out var p) ? p : throw new Fail(400)).Id;
                var day = QueryDay((string)body["SelectedDay"]);
                if (!s.InYear(day))
                    return OutsideSchoolYear;
                int? id = int.TryParse((string)body["AbsenceId"], out var a) ? a : null;
                return db.Absences.RemoveAll(x => x.School == s.Id && x.Pupil == pupil && x.Date == day && (id == null || x.Id == id)) == 0 ? NoAbsenceFound : 0;
            });

            // Timetable: Monday to Friday of the date's week, the caller's lessons and the school's events

            Get("EmployeeTimeTable/GetEmployeeTimeTable", (c, me) =>
            {
                var s = db.SchoolOf(me, c.Request.Query["schoolId"]);
                if (!DateTime.TryParse(c.Request.Query["date"].ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    throw new Fail(400);
                var monday = date.Date.AddDays(-(((int)date.DayOfWeek + 6) % 7));
                return Enumerable.Range(0, 5).Select(i => monday.AddDays(i)).Select(day => new
                {
                    Day = day,
                    TimeTableDayModel = db.GroupsOf(s).SelectMany(g => g.Lessons.Select(l => (g, l)))
                        .Where(x => s.InYear(day) && x.l.Day == day.DayOfWeek && x.l.Teachers.Contains(Id(me))).OrderBy(x => x.l.Session)
                        .Select(x => new
                        {
                            SubjectName = x.l.Subject, SubjectGroupName = x.g.Name, RoomName = x.l.Room, SessionNr = x.l.Session,
                            SubjectTeachers = x.l.Teachers.Select(Name).ToList(),
                            SessionStartTime = s.Ticks(x.l.Session, 0), SessionEndTime = s.Ticks(x.l.Session, 1), x.l.Comment
                        }).ToList(),
                    SchoolEventModel = s.Events.Where(e => e.Date == day).ToList()
                }).ToList();
            });

            // Messages between two people about a pupil (0: none), and notifications

            DateTime? ReadDate(Message m, int me) =>
                m.From == me ? (m.ReadBy.Count > 0 ? m.ReadBy.Values.Min() : null) : m.ReadBy.TryGetValue(me, out var d) ? d : null;
            JObject MessageDto(Message m, int me) => JObject.FromObject(new
            {
                IdMessage = m.Id, m.Title, m.Text, SentDate = m.Sent, SentByMe = m.From == me, ReadDate = ReadDate(m, me),
                Attachments = m.Attachments.Select(a => new { a.Name, a.ContentType, Size = a.Content?.Length ?? 0, a.FileId }).ToList(),
                ReceiversCount = m.To.Count
            });
            bool UnreadBy(Message m, int me) => m.To.Contains(me) && m.From != me && !m.ReadBy.ContainsKey(me);
            JObject Row(Message m, int me, int other, int pupil, int unread)
            {
                var row = MessageDto(m, me);
                row["ParentName"] = Name(other);
                row["ParticipantId"] = other;
                row["PupilName"] = pupil == 0 ? null : Name(pupil);
                row["PupilId"] = pupil;
                row["UnreadMessageCount"] = unread;
                return row;
            }
            List<Message> Thread(School s, int me, int other, int pupil) => db.Messages
                .Where(m => m.School == s.Id && !m.Notification && m.Pupil == pupil
                            && (m.From == me && m.To.Contains(other) || m.From == other && m.To.Contains(me))).OrderBy(m => m.Sent).ToList();
            object LastMessages(HttpContext c, Access me, bool withParents)
            {
                var s = db.SchoolOf(me, c.Request.Query["schoolId"]);
                var rows = db.Messages.Where(m => m.School == s.Id && !m.Notification && (m.From == Id(me) || m.To.Contains(Id(me))))
                    .SelectMany(m => (m.From == Id(me) ? m.To : new List<int> { m.From }).Select(other => (other, m.Pupil))).Distinct()
                    .Where(x => withParents == (x.Pupil != 0 && db.Person(x.Pupil).Parents.Contains(x.other)))
                    .Select(x => (x.other, x.Pupil, thread: Thread(s, Id(me), x.other, x.Pupil)))
                    .OrderByDescending(x => x.thread.Last().Sent).ToList();
                return new
                {
                    MessagesList = rows.Select(x => Row(x.thread.Last(), Id(me), x.other, x.Pupil, x.thread.Count(m => UnreadBy(m, Id(me))))).ToList(),
                    UnreadMessages = rows.Sum(x => x.thread.Count(m => UnreadBy(m, Id(me))))
                };
            }
            Get("EmployeeParticipants/GetParentConversationsLastMessages", (c, me) => LastMessages(c, me, true));
            Get("EmployeeParticipants/GetParticipantConversationsLastMessages", (c, me) => LastMessages(c, me, false));
            object Open(List<Message> thread, int me, bool canSend)
            {
                var unread = thread.Where(m => UnreadBy(m, me)).ToList();
                unread.ForEach(m => m.ReadBy[me] = DateTime.Now);
                return new { CanSendMessage = canSend, ParentMessages = thread.Select(m => MessageDto(m, me)).ToList(), UnreadMesages = unread.Count };
            }
            Get("EmployeeParticipants/GetConversationWithParent2", (c, me) =>
            {
                var s = db.SchoolOf(me, c.Request.Query["schoolId"]);
                var pupil = MyPupil(s, me, QueryInt(c, "pupilId"));
                var parent = QueryInt(c, "parentId");
                return pupil.Parents.Contains(parent) ? Open(Thread(s, Id(me), parent, pupil.Id), Id(me), db.Person(parent).App) : throw new Fail(404);
            });
            Get("EmployeeParticipants/GetConversationWithEmployee", (c, me) =>
            {
                var s = db.SchoolOf(me, c.Request.Query["schoolId"]);
                var other = QueryInt(c, "participantId");
                return s.Employees.Contains(other) ? Open(Thread(s, Id(me), other, 0), Id(me), true) : throw new Fail(404);
            });
            List<Message> Notifications(School s, int me) =>
                db.Messages.Where(m => m.School == s.Id && m.Notification && m.To.Contains(me)).OrderByDescending(m => m.Sent).ToList();
            Get("EmployeeParticipants/GetNotifications", (c, me) =>
            {
                var list = Notifications(db.SchoolOf(me, c.Request.Query["schoolId"]), Id(me));
                return list.Select(m =>
                {
                    var row = MessageDto(m, Id(me));
                    row["PupilName"] = m.Pupil == 0 ? null : Name(m.Pupil);
                    row["PupilId"] = m.Pupil;
                    row["MessageId"] = m.Id;
                    row["ParticipantId"] = m.From;
                    row["UnreadMessageCount"] = list.Count(x => x.From == m.From && UnreadBy(x, Id(me)));
                    return row;
                }).ToList();
            });
            Post("EmployeeParticipants/MarkNotificationAsRead", (me, body) =>
            {
                var id = body.Type == JTokenType.String && Guid.TryParse((string)body, out var g) ? g : throw new Fail(400);
                var school = db.SchoolsIn(me.Municipality).FirstOrDefault(s => Notifications(s, Id(me)).Any(m => m.Id == id)) ?? throw new Fail(404);
                var notification = db.Messages.First(m => m.Id == id);
                notification.ReadBy.TryAdd(Id(me), DateTime.Now);
                return Notifications(school, Id(me)).Count(m => UnreadBy(m, Id(me)));
            });
            Get("EmployeeParticipants/GetNotificationsFromParticipant", (c, me) =>
            {
                var other = db.Person(QueryInt(c, "participantId"));
                var list = Notifications(db.SchoolOf(me, c.Request.Query["schoolId"]), Id(me)).Where(m => m.From == other.Id).ToList();
                var unread = list.Count(m => UnreadBy(m, Id(me)));
                return new { Messages = list.Select(m => Row(m, Id(me), other.Id, m.Pupil, unread)).ToList(), UnreadMesagesCount = unread, CanSendMessage = other.App };
            });
            Message NewMessage(Access me, School s, JToken body, List<int> to, int pupil, Guid id) => new Message
            {
                Id = id, School = s.Id, From = Id(me), To = to, Pupil = pupil, Title = (string)body["Title"],
                Text = string.IsNullOrWhiteSpace((string)body["Text"]) ? throw new Fail(400) : (string)body["Text"], Sent = DateTime.Now
            };
            // A sent message keeps the id the app gave it unless that is empty or taken; a group message is
            // one record per pupil (to the parents chosen) or employee, all under the one id.
            Guid NewId(Guid? id) => id is Guid g && g != Guid.Empty && db.Messages.All(m => m.Id != g) ? g : Guid.NewGuid();
            Post("EmployeeParticipants/SendMessage", (me, body) =>
            {
                var s = db.SchoolOf(me, (string)body["SchoolId"]);
                var pupil = (int?)body["PupilId"] ?? 0;
                var to = (body["MessageReceiverIds"] ?? new JArray()).Select(x => (int)x).Distinct().ToList();
                var parents = pupil == 0 ? new List<int>() : MyPupil(s, me, pupil).Parents;
                if (to.Count == 0 || to.Any(r => !parents.Contains(r) && !s.Employees.Contains(r)))
                    throw new Fail(400);
                db.Messages.Add(NewMessage(me, s, body, to, pupil, NewId((Guid?)body["IdMessage"])));
                return true;
            });
            Post("EmployeeParticipants/SendGroupMessage", (me, body) =>
            {
                var s = db.SchoolOf(me, (string)body["SchoolId"]);
                var alternative = (int?)body["AlternativeForReceiversWithoutApp"] ?? 0;
                if (body["MessageReceiversIdsDictionary"] is not JObject receivers || receivers.Count == 0 || alternative == 2 && !s.Sms)
                    throw new Fail(400);
                var id = NewId((Guid?)body["MessageId"]);
                var made = receivers.Properties().Select(x =>
                {
                    var member = int.TryParse(x.Name, out var n) ? n : throw new Fail(400);
                    var parents = x.Value.Select(p => (int)p).ToList();
                    if (parents.Count == 0 ? !s.Employees.Contains(member) : parents.Any(p => !MyPupil(s, me, member).Parents.Contains(p)))
                        throw new Fail(400);
                    var message = NewMessage(me, s, body, parents.Count == 0 ? new List<int> { member } : parents, parents.Count == 0 ? 0 : member, id);
                    message.AlternativeForReceiversWithoutApp = alternative;
                    return message;
                }).ToList();
                db.Messages.AddRange(made);
                return true;
            });
            Get("EmployeeParticipants/GetMessageReceivers", (c, me) =>
            {
                var s = db.SchoolOf(me, c.Request.Query["schoolId"]);
                var id = QueryGuid(c, "messageId");
                var sent = db.Messages.Where(m => m.School == s.Id && (m.From == Id(me) || m.To.Contains(Id(me))) && m.Id == id).ToList();
                return sent.Count == 0 ? throw new Fail(404) : sent.SelectMany(m => m.To.Select(r => new
                {
                    ReceiverFullName = Name(r),
                    MessageReadDate = m.ReadBy.TryGetValue(r, out var d) ? d.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture) : null
                })).ToList();
            });
            Get("MobileAppFile/GetAttachment", (c, me) =>
            {
                var id = QueryGuid(c, "messageId");
                var fileId = QueryInt(c, "fileId");
                var message = db.Messages.FirstOrDefault(m => m.Id == id && (m.From == Id(me) || m.To.Contains(Id(me)))
                                                              && db.SchoolsIn(me.Municipality).Any(s => s.Id == m.School)) ?? throw new Fail(404);
                var file = message.Attachments.FirstOrDefault(a => a.FileId == fileId) ?? throw new Fail(404);
                return new { FileContent = file.Content, file.ContentType };
            });

            // Group conversations with parents about pupils

            Conversation MyConversation(School s, int me, string id) =>
                db.Conversations.FirstOrDefault(v => Guid.TryParse(id, out var g) && v.Id == g && v.School == s.Id && v.Participants.Contains(me)) ?? throw new Fail(404);
            Get("EmployeeConversation/GetConversationsByOrganizationId", (c, me) =>
            {
                var s = db.SchoolOf(me, c.Request.Query["organizationId"]);
                return db.Conversations.Where(v => v.School == s.Id && v.Participants.Contains(Id(me)))
                    .OrderByDescending(v => v.Messages.Last().Sent).Select(v => new
                    {
                        ConversationId = v.Id, v.Title, LastMessage = v.Messages.Last().Text,
                        ConcerningPupils = string.Join(", ", v.Pupils.Select(Name)), LastMessageDate = v.Messages.Last().Sent,
                        UnreadMessageCount = v.Messages.Count(p => p.From != Id(me) && !p.ReadBy.Contains(Id(me)))
                    }).ToList();
            });
            Get("EmployeeConversation/GetConversationById", (c, me) =>
            {
                var v = MyConversation(db.SchoolOf(me, c.Request.Query["organizationId"]), Id(me), c.Request.Query["conversationId"]);
                var result = new
                {
                    ConversationId = v.Id, Participants = v.Participants.Select(Name).ToList(), v.Title,
                    Messages = v.Messages.Select(p => new
                    {
                        SenderId = db.Person(p.From).Guid, SentOn = p.Sent, SentBy = Name(p.From), SentByInitials = db.Person(p.From).Initials,
                        Message = p.Text, LastReadBy = p.ReadBy.Select(r => db.Person(r).Initials).ToList(), SentByMe = p.From == Id(me)
                    }).ToList(),
                    ConcerningPersons = v.Pupils.Select(Name).ToList()
                };
                v.Messages.Where(p => p.From != Id(me) && !p.ReadBy.Contains(Id(me))).ToList().ForEach(p => p.ReadBy.Add(Id(me)));
                return result;
            });
            Post("EmployeeConversation/CreateConversation", (me, body) =>
            {
                var s = db.SchoolOf(me, (string)body["OrganizationId"]);
                var text = (string)body["Message"];
                if (string.IsNullOrWhiteSpace(text) || body["CreateConversationWithConcerningPupilModels"] is not JArray models || models.Count == 0)
                    throw new Fail(400);
                if (!db.MunicipalityNamed(me.Municipality).GroupMessages)
                    return false;
                var made = models.Select(x =>
                {
                    var pupil = MyPupil(s, me, (int)x["ConcerningPersonId"]);
                    var parents = (x["ParticipantPersonBaseIds"] ?? new JArray()).Select(p => (int)p).Distinct().ToList();
                    if (parents.Count == 0 || parents.Any(p => !pupil.Parents.Contains(p)))
                        throw new Fail(400);
                    return new Conversation
                    {
                        Id = Guid.NewGuid(), School = s.Id, Title = text.Split('\n')[0].Trim() is var t && t.Length > 40 ? t.Substring(0, 40) : t,
                        Pupils = { pupil.Id }, Participants = parents.Prepend(Id(me)).ToList(),
                        Messages = { new Post { From = Id(me), Text = text, Sent = DateTime.Now } }
                    };
                }).ToList();
                db.Conversations.AddRange(made);
                return true;
            });
            Post("EmployeeConversation/ReplyToConversation", (me, body) =>
            {
                var v = MyConversation(db.SchoolOf(me, (string)body["OrganizationId"]), Id(me), (string)body["ConversationId"]);
                var text = (string)body["Message"];
                if (string.IsNullOrWhiteSpace(text))
                    throw new Fail(400);
                v.Messages.Add(new Post { From = Id(me), Text = text, Sent = DateTime.Now });
                return true;
            });
        }

        private static int QueryInt(HttpContext c, string name) => int.TryParse(c.Request.Query[name].ToString(), out var v) ? v : throw new Fail(400);
        private static Guid QueryGuid(HttpContext c, string name) => Guid.TryParse(c.Request.Query[name].ToString(), out var v) ? v : throw new Fail(400);
        private static DateTime QueryDay(string text) =>
            DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? day : throw new Fail(400);
    }
}
