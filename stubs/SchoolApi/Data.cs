/*
 * Stands in for the school's web API and ID-porten: the data they keep. Db is read from data.json
 * at start and then changed in memory for the run (absence, messages, conversations, tokens);
 * nothing is written back. The helpers answer the questions the endpoints ask of it: who a person
 * is, which schools, groups and pupils an employee reaches, and which lessons fall on a day.
 */
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace SchoolApi
{
    /// <summary>Thrown by a handler to answer with a status code and no body.</summary>
    public class Fail : Exception
    {
        public readonly int Status;
        public Fail(int status) => Status = status;
    }

    public class Client { public string Id, Secret, App; }
    public class Municipality { public string Name, Number; public bool EmployeeApp, ParentApp, GroupMessages; }

    public class Person
    {
        public int Id; public Guid Guid; public string Pid, FirstName, LastName, Email, Phone, Locale = "nb";
        public bool Access = true, App = true;
        public List<int> Parents = new();
        public List<string> DeviceTokens = new();
        public Dictionary<string, object> LoginInfo = new();
        public List<string> SessionsBegun = new();
        public string Name => FirstName + " " + LastName;
        public string Initials => $"{FirstName?[0]}{LastName?[0]}";
    }

    public class AbsenceCode { public int CodeType; public string Name; public bool IsStandard; }
    public class SchoolEvent { public DateTime Date; public string EventName, EventDescription; public bool SchoolDayPupils, SfoOpen, HasPupilActiveSfos; }

    public class School
    {
        public Guid Id; public string Name, Municipality; public List<int> Employees = new();
        public bool Sms, HourAbsence, GroupMessages; public DateTime YearStart, YearEnd;
        public Dictionary<string, bool> Settings = new();
        public Dictionary<int, string[]> Sessions = new();
        public List<AbsenceCode> AbsenceCodes = new();
        public List<SchoolEvent> Events = new();
        public long Ticks(int session, int end) => TimeSpan.Parse(Sessions[session][end]).Ticks;
        public int Minutes(int session) => (int)TimeSpan.FromTicks(Ticks(session, 1) - Ticks(session, 0)).TotalMinutes;
        public bool InYear(DateTime day) => day.Date >= YearStart && day.Date <= YearEnd;
    }

    public class Lesson { public DayOfWeek Day; public int Session; public string Subject, Room, Comment; public List<int> Teachers = new(); }

    public class Group
    {
        public Guid Id, School; public string Name; public int Type;
        public List<int> Pupils = new(), Employees = new(), Responsible = new();
        public List<Lesson> Lessons = new();
    }

    public class Absence { public int Id, Pupil, Minutes, Documentation, ModifiedBy; public Guid School; public DateTime Date; public bool Day; public int? Session; public string Comment; }
    public class ParentReport { public int Pupil; public DateTime Date; }
    public class Attachment { public int FileId; public string Name, ContentType; public byte[] Content; }

    public class Message
    {
        public Guid Id, School; public int From, Pupil; public List<int> To = new();
        public string Title, Text; public DateTime Sent; public bool Notification; public int AlternativeForReceiversWithoutApp;
        public Dictionary<int, DateTime> ReadBy = new();
        public List<Attachment> Attachments = new();
    }

    public class Post { public int From; public string Text; public DateTime Sent; public List<int> ReadBy = new(); }
    public class Conversation { public Guid Id, School; public string Title; public List<int> Pupils = new(), Participants = new(); public List<Post> Messages = new(); }

    /// <summary>An API grant: made by the idporten grant, named by its refresh token, ended by logout.</summary>
    public class Grant { public string Refresh; public Person Person; public string App, Municipality; public Guid SessionId; public bool Revoked; }
    public class Access { public string Token; public Grant Grant; public string Municipality; public DateTime Expires; }

    /// <summary>ID-porten's side: codes waiting to be traded, and its tokens with the session they belong to.</summary>
    public class IdPortenToken { public Person Person; public string Session, Client, RedirectUri; public DateTime Expires; }

    public class Db
    {
        public int TokenLifetimeSeconds = 600;
        public string DeviceUser;
        public List<Client> Clients = new(), IdPortenClients = new();
        public Dictionary<string, int[]> AppVersions = new();
        public List<Municipality> Municipalities = new();
        public List<Person> People = new();
        public List<School> Schools = new();
        public List<Group> Groups = new();
        public List<Absence> Absences = new();
        public List<ParentReport> ParentReports = new();
        public List<Message> Messages = new();
        public List<Conversation> Conversations = new();

        [JsonIgnore] public Dictionary<string, Access> AccessTokens = new();
        [JsonIgnore] public Dictionary<string, Grant> Grants = new();
        [JsonIgnore] public Dictionary<string, IdPortenToken> IdPortenCodes = new(), IdPortenAccess = new(), IdPortenIdTokens = new();

        public static Db Load(string path) => JsonConvert.DeserializeObject<Db>(File.ReadAllText(path));

        public static string NewToken() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)).Replace('+', '-').Replace('/', '_');

        public Person Person(int id) => People.FirstOrDefault(p => p.Id == id) ?? throw new Fail(404);

        public Municipality MunicipalityNamed(string name) =>
            Municipalities.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerable<School> SchoolsIn(string municipality) =>
            Schools.Where(s => string.Equals(s.Municipality, municipality, StringComparison.OrdinalIgnoreCase));

        public IEnumerable<Group> GroupsOf(School school) => Groups.Where(g => g.School == school.Id);

        public bool IsPupilOf(School school, int pupil) => GroupsOf(school).Any(g => g.Pupils.Contains(pupil));

        public bool IsParentIn(School school, int person) =>
            GroupsOf(school).SelectMany(g => g.Pupils).Any(p => Person(p).Parents.Contains(person));

        /// <summary>The school of the municipality whose id the query names, where the caller works; 403 elsewhere.</summary>
        public School SchoolOf(Access me, string id)
        {
            if (!Guid.TryParse(id, out var guid)) throw new Fail(400);
            var school = SchoolsIn(me.Municipality).FirstOrDefault(s => s.Id == guid) ?? throw new Fail(404);
            if (!school.Employees.Contains(me.Grant.Person.Id)) throw new Fail(403);
            return school;
        }

        public Person PupilOf(School school, int id) => IsPupilOf(school, id) ? Person(id) : throw new Fail(404);

        /// <summary>The lessons of all the pupil's groups on that day; none outside the school year.</summary>
        public List<Lesson> LessonsOfPupil(School school, int pupil, DateTime day) =>
            !school.InYear(day) ? new List<Lesson>() :
            GroupsOf(school).Where(g => g.Pupils.Contains(pupil)).SelectMany(g => g.Lessons).Where(l => l.Day == day.DayOfWeek).ToList();

        public Dictionary<int, int> SessionsOfPupil(School school, int pupil, DateTime day) =>
            LessonsOfPupil(school, pupil, day).Select(l => l.Session).Distinct().OrderBy(s => s).ToDictionary(s => s, school.Minutes);
    }
}
