/*
 * Shows one day's timetable in a RecyclerView, either as school event rows or as teaching session
 * rows. The choice rests on one test, whether SchoolEventModel has items, which is repeated in
 * ItemCount, GetItemViewType, OnBindViewHolder and OnClick. So a day with events shows only
 * events, and its sessions are not listed. Sessions are ordered by SessionNr when the DTO is
 * assigned, and both holder types pass the tapped position to OnClick, which opens an info alert
 * with the event description or session comment. Session rows are coloured and marked active by
 * comparing their times with the day and ServerDateTime through SessionCommonHelper.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using SybeDor.Common.Android.Helper;
using SybeDor.Core.Data.AppData;
using SybeDor.Core.Data.Dto.TimeTable;
using SybeDor.Core.Helper;
using SybeDor.Translations;
using Color = Android.Graphics.Color;

namespace SybeDor.EmployeeApp.Droid.Adapter
{
    public class TimeTableAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Used for colours and for creating teacher views, and cast to Activity for alerts, so it
        /// needs to be an Activity.
        /// </summary>
        private readonly Context _context;

        private TimeTableDto _timeTableForSelectedDay;

        /// <summary>
        /// Assigning a value does not refresh rows on its own; the owner still has to notify the
        /// adapter.
        /// </summary>
        public TimeTableDto TimeTableForSelectedDay
        {
            get { return _timeTableForSelectedDay; }
            set
            {
                _timeTableForSelectedDay = value;
                if (value?.TimeTableDayModel != null)
                {
                    // The sorted list replaces TimeTableDayModel on the assigned DTO itself, so
                    // the caller's object is reordered too. Indexing by position elsewhere relies
                    // on this order.
                    _timeTableForSelectedDay.TimeTableDayModel = value.TimeTableDayModel.OrderBy(x => x.SessionNr).ToList();
                }
            }
        }

        /// <summary>
        /// Read only at bind time, so a new value shows only on rows bound afterwards.
        /// </summary>
        public DateTime ServerDateTime;

        public TimeTableAdapter(Context context, TimeTableDto timeTableForSelectedDay, DateTime serverDateTime)
        {
            _context = context;
            TimeTableForSelectedDay = timeTableForSelectedDay;
            ServerDateTime = serverDateTime;
        }

        private void OnClick(int position)
        {
            string text;
            // Events take precedence, matching the row type from GetItemViewType, so position
            // indexes the same list the rows were built from.
            if (_timeTableForSelectedDay.SchoolEventModel?.Count > 0)
            {
                var schoolEvent = _timeTableForSelectedDay.SchoolEventModel[position];
                // An event without a description opens no alert.
                if (string.IsNullOrEmpty(schoolEvent.EventDescription))
                {
                    return;
                }
                text = schoolEvent.EventDescription;
            }
            else
            {
                // Indexes the list as stored. It matches the rows because the setter already
                // sorted it by SessionNr.
                var session = _timeTableForSelectedDay.TimeTableDayModel[position];
                if (string.IsNullOrEmpty(session.Comment))
                {
                    return;
                }
                text = session.Comment;
            }

            AlertHelper.CreateDefaultAlertController((Activity)_context, AppResources.Common_Info, text, null);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Events win over sessions. With neither list populated, nothing is bound.
            if (_timeTableForSelectedDay?.SchoolEventModel != null && _timeTableForSelectedDay.SchoolEventModel.Count > 0)
            {
                // A holder of the other type, created before the data switched, is left unbound.
                if (!(holder is TimeTableEventViewHolder timeTableEventViewHolder))
                {
                    return;
                }

                SetTimeTableEvent(position, timeTableEventViewHolder);
                return;
            }

            if (_timeTableForSelectedDay?.TimeTableDayModel != null && _timeTableForSelectedDay.TimeTableDayModel.Count > 0)
            {
                if (!(holder is TimeTableSessionViewHolder timeTableViewHolder))
                {
                    return;
                }

                SetTimeTableForDay(position, timeTableViewHolder);
            }
        }

        private void SetTimeTableEvent(int position, TimeTableEventViewHolder timeTableEventViewHolder)
        {
            var schoolEvent = _timeTableForSelectedDay.SchoolEventModel[position];

            timeTableEventViewHolder.EventName.Text = schoolEvent.EventName;
            timeTableEventViewHolder.EventDescription.Text = schoolEvent.EventDescription;
            // Each flag is shown as its label, a dash, and the translated yes or no.
            timeTableEventViewHolder.SchoolDayPupilsLabel.Text = AppResources.Common_SchoolDayForPupils + " - " +
                                                                 (schoolEvent.SchoolDayPupils
                                                                     ? AppResources.Common_Yes
                                                                     : AppResources.Common_No);
            timeTableEventViewHolder.SfoOpenLabel.Text = AppResources.Common_SfoOpen + " - " +
                                                         (schoolEvent.SfoOpen
                                                             ? AppResources.Common_Yes
                                                             : AppResources.Common_No);
            // The event icon is removed from the layout when there is no description, while
            // session rows only hide theirs and keep its space.
            timeTableEventViewHolder.InfoIcon.Visibility =
                string.IsNullOrEmpty(schoolEvent.EventDescription) ? ViewStates.Gone : ViewStates.Visible;
        }

        private void SetTimeTableForDay(int position, TimeTableSessionViewHolder timeTableViewHolder)
        {
            // Sorting again gives the same order as the stored list, because OrderBy is stable and
            // the setter already sorted it.
            var session = _timeTableForSelectedDay.TimeTableDayModel.OrderBy(x => x.SessionNr).ToList()[position];

            // If either time is missing, the time text is not touched.
            if (session.SessionStartTime != null && session.SessionEndTime != null)
            {
                // Times are tick counts. For example, 288000000000 ticks is 8 hours and
                // 324000000000 is 9 hours, and each is formatted with TimeSpanFormat.
                timeTableViewHolder.SessionTime.Text = $"{TimeSpan.FromTicks(session.SessionStartTime.Value).ToString(Globals.TimeSpanFormat)} - {TimeSpan.FromTicks(session.SessionEndTime.Value).ToString(Globals.TimeSpanFormat)}";
            }

            timeTableViewHolder.SubjectGroupName.Text = session.SubjectGroupName;
            timeTableViewHolder.InfoIcon.Visibility =
                string.IsNullOrEmpty(session.Comment) ? ViewStates.Invisible : ViewStates.Visible;

            // The room label and room name are shown or hidden together.
            if (!string.IsNullOrEmpty(session.RoomName))
            {
                timeTableViewHolder.RoomLabel.Text = AppResources.Common_Room + ": ";
                timeTableViewHolder.RoomName.Text = session.RoomName;

                timeTableViewHolder.RoomName.Visibility = ViewStates.Visible;
                timeTableViewHolder.RoomLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                timeTableViewHolder.RoomLabel.Visibility = ViewStates.Gone;
                timeTableViewHolder.RoomName.Visibility = ViewStates.Gone;
            }

            // SubjectTeachers is read without a null check, so every session needs a list, which
            // may be empty.
            var teachersCount = session.SubjectTeachers.Count;

            // Clearing first keeps a reused holder from collecting the teachers of earlier
            // sessions.
            timeTableViewHolder.SubjectTeachersLayout.RemoveAllViews();
            if (teachersCount > 0)
            {
                for (var i = 0; i < session.SubjectTeachers.Count; i++)
                {
                    var teacher = session.SubjectTeachers[i];
                    CreateSubjectTeacherTextView(timeTableViewHolder, i, teacher);
                }
                // The room aligns with the bottom of the teachers block when there are teachers,
                // and with the subject group name otherwise.
                FormatRoomLabel(timeTableViewHolder, timeTableViewHolder.SubjectTeachersLayout.Id);
            }
            else
            {
                FormatRoomLabel(timeTableViewHolder, timeTableViewHolder.SubjectGroupName.Id);
            }

            // Without a start time, the colour, weight and active marker keep whatever the holder
            // last showed.
            if (session.SessionStartTime == null)
            {
                return;
            }

            // Future sessions are black and all others grey. The active check below can turn a
            // grey row black again.
            if (SessionCommonHelper.IsFutureSession(session.SessionStartTime.Value, _timeTableForSelectedDay.Day, ServerDateTime))
            {
                var textColor = Color.Black;
                timeTableViewHolder.SessionTime.SetTextColor(textColor);
                timeTableViewHolder.SubjectGroupName.SetTextColor(textColor);
            } else
            {
                var textColor = new Color(ContextCompat.GetColor(_context, Resource.Color.grey));
                timeTableViewHolder.SessionTime.SetTextColor(textColor);
                timeTableViewHolder.SubjectGroupName.SetTextColor(textColor);
            }

            // Without an end time the session is not checked for being current, so the active
            // marker is left as it was.
            if (session.SessionEndTime == null)
            {
                return;
            }

            var isActiveSession = SessionCommonHelper.IsCurrentSession(session.SessionStartTime.Value, session.SessionEndTime.Value, _timeTableForSelectedDay.Day, ServerDateTime);
            timeTableViewHolder.ActiveSessionLayout.Visibility = isActiveSession ? ViewStates.Visible : ViewStates.Gone;
            // Active sessions are bold and black, overriding the grey set above. Other sessions
            // return to normal weight but keep the colour chosen above.
            if (isActiveSession)
            {
                timeTableViewHolder.SessionTime.SetTypeface(null, TypefaceStyle.Bold);
                timeTableViewHolder.SubjectGroupName.SetTypeface(null, TypefaceStyle.Bold);

                timeTableViewHolder.SessionTime.SetTextColor(Color.Black);
                timeTableViewHolder.SubjectGroupName.SetTextColor(Color.Black);
            }
            else
            {
                timeTableViewHolder.SessionTime.SetTypeface(null, TypefaceStyle.Normal);
                timeTableViewHolder.SubjectGroupName.SetTypeface(null, TypefaceStyle.Normal);
            }
        }

        private void CreateSubjectTeacherTextView(TimeTableSessionViewHolder timeTableViewHolder, int index, string teacher)
        {
            // Each teacher gets a new single-line view with an ellipsis at the end. Its generated
            // id lets it be referenced in layout rules.
            var textView = new TextView(_context)
            {
                Text = teacher,
                Ellipsize = TextUtils.TruncateAt.End,
                Id = View.GenerateViewId(),
                TextSize = 14
            };

            textView.SetMaxLines(1);

            // Teachers are stacked by top margin. With a line height of 40 pixels, indexes 0, 1
            // and 2 sit at 0, 40 and 80.
            var param = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.WrapContent)
            {
                TopMargin = index * textView.LineHeight,
                RightMargin = 10
            };
            // These rules place the view below the subject group name and to the left of the room
            // label.
            param.AddRule(LayoutRules.Below, timeTableViewHolder.SubjectGroupName.Id);
            param.AddRule(LayoutRules.LeftOf, timeTableViewHolder.RoomLabel.Id);
            textView.LayoutParameters = param;

            timeTableViewHolder.SubjectTeachersLayout.AddView(textView);
        }

        /// <summary>
        /// Builds fresh layout params on each bind, so a reused holder takes the anchor that fits
        /// the current session. The room name goes to the right edge with its bottom on the given
        /// view, and the room label sits to its left on the same bottom line. Margins are in
        /// pixels.
        /// </summary>
        private void FormatRoomLabel(TimeTableSessionViewHolder timeTableViewHolder, int alignBottomById)
        {
            var roomNameLayoutParam = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent){BottomMargin = 1};
            roomNameLayoutParam.AddRule(LayoutRules.AlignParentRight);
            roomNameLayoutParam.AddRule(LayoutRules.AlignBottom, alignBottomById);

            timeTableViewHolder.RoomName.LayoutParameters = roomNameLayoutParam;

            var roomLabelLayoutParam = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.WrapContent, RelativeLayout.LayoutParams.WrapContent) { LeftMargin = 5, BottomMargin = 1 };
            roomLabelLayoutParam.AddRule(LayoutRules.LeftOf, timeTableViewHolder.RoomName.Id);
            roomLabelLayoutParam.AddRule(LayoutRules.AlignBottom, timeTableViewHolder.RoomName.Id);

            timeTableViewHolder.RoomLabel.LayoutParameters = roomLabelLayoutParam;
        }

        public override int GetItemViewType(int position)
        {
            // Every position gets the same type: 1 when the day has events and 0 for sessions.
            // OnCreateViewHolder maps 1 to the event layout and any other value to the session
            // layout.
            if (_timeTableForSelectedDay?.SchoolEventModel?.Count > 0)
            {
                return 1;
            }

            return 0;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case 1:
                    var eventView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.timetable_event_layout, parent, false);
                    // Both holder types share OnClick, which picks the list from the data rather
                    // than from the holder.
                    return new TimeTableEventViewHolder(eventView, OnClick);
                default:
                    {
                        var sessionView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.timetable_session_layout, parent, false);
                        return new TimeTableSessionViewHolder(sessionView, OnClick);
                    }
            }
        }

        public override int ItemCount
        {
            get
            {
                // No DTO gives 0 rows. With no events, the count is the session count, or 0 when
                // that list is null. Otherwise it is the event count.
                if (_timeTableForSelectedDay != null)
                {
                    if (_timeTableForSelectedDay?.SchoolEventModel == null || _timeTableForSelectedDay?.SchoolEventModel.Count <= 0)
                    {
                        return _timeTableForSelectedDay.TimeTableDayModel?.Count ?? 0;
                    }

                    return _timeTableForSelectedDay.SchoolEventModel.Count;
                }

                return 0;
            }
        }
    }

    /// <summary>
    /// Holds the views of one session row. SubjectTeachersLayout is refilled with teacher views on
    /// every bind.
    /// </summary>
    public class TimeTableSessionViewHolder : RecyclerView.ViewHolder
    {
        public TextView SessionTime { get; set; }

        public TextView SubjectGroupName { get; set; }

        public TextView RoomName { get; set; }

        public TextView RoomLabel { get; set; }

        public ImageView InfoIcon { get; set; }

        public RelativeLayout ActiveSessionLayout { get; set; }

        public RelativeLayout SubjectTeachersLayout { get; set; }

        public TimeTableSessionViewHolder(View itemView, Action<int> onClick) : base(itemView)
        {
            SessionTime = itemView.FindViewById<TextView>(Resource.Id.SessionTime);
            SubjectGroupName = itemView.FindViewById<TextView>(Resource.Id.SubjectGroupName);
            RoomName = itemView.FindViewById<TextView>(Resource.Id.RoomNameValue);
            RoomLabel = itemView.FindViewById<TextView>(Resource.Id.RoomLabel);
            InfoIcon = itemView.FindViewById<ImageView>(Resource.Id.InfoIcon);

            ActiveSessionLayout = itemView.FindViewById<RelativeLayout>(Resource.Id.ActiveSessionLayout);
            SubjectTeachersLayout = itemView.FindViewById<RelativeLayout>(Resource.Id.SubjectTeachersLayout);

            // LayoutPosition is read at tap time, so the click refers to the row's current
            // position.
            itemView.Click += (sender, args) => onClick(LayoutPosition);
        }
    }

    /// <summary>
    /// Holds the views of one school event row. Taps report the row's position at tap time.
    /// </summary>
    public class TimeTableEventViewHolder : RecyclerView.ViewHolder
    {
        public ImageView InfoIcon { get; set; }

        public TextView SfoOpenLabel { get; set; }

        public TextView SchoolDayPupilsLabel { get; set; }

        public TextView EventDescription { get; set; }

        public TextView EventName { get; set; }

        public TimeTableEventViewHolder(View itemView, Action<int> onClick) : base(itemView)
        {
            EventName = itemView.FindViewById<TextView>(Resource.Id.EventName);
            EventDescription = itemView.FindViewById<TextView>(Resource.Id.EventDescription);
            SchoolDayPupilsLabel = itemView.FindViewById<TextView>(Resource.Id.SchoolDayPupilsLabel);
            SfoOpenLabel = itemView.FindViewById<TextView>(Resource.Id.SfoOpenLabel);
            InfoIcon = itemView.FindViewById<ImageView>(Resource.Id.InfoIcon);

            itemView.Click += (sender, args) => onClick(LayoutPosition);
        }
    }

}
