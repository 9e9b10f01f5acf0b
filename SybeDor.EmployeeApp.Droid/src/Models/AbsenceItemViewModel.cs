/*
 * Editable absence state for one day and its sessions, copied with Clone before editing and
 * compared with HasChanges afterwards to detect edits.
 */
using System.Collections.Generic;
using System.Linq;
using SybeDor.EmployeeApp.Core.Data.Dto;
using SybeDor.EmployeeApp.Core.Enums;

namespace SybeDor.EmployeeApp.Droid.Models
{
    public class AbsenceItemViewModel
    {
        public enumAbsenceDocumentation Documentation { get; set; } = enumAbsenceDocumentation.None;
        public AbsenceCodeDto AbsenceCode { get; set; }
        public string Comment { get; set; } = string.Empty;
        public int? Minutes { get; set; }
        public int? SessionLength { get; set; }
        public bool IsRegistered { get; set; }
        /// <summary>
        /// Valid with a non-blank comment, or with a code whose CodeType is not -1; an empty
        /// comment together with a null code is invalid.
        /// </summary>
        public bool IsValid => !string.IsNullOrWhiteSpace(Comment) || (AbsenceCode != null && AbsenceCode.CodeType != -1);

        public AbsenceItemViewModel Clone()
        {
            // IsRegistered is not copied and starts false. AbsenceCode is shared by reference, not
            // duplicated.
            return new AbsenceItemViewModel()
            {
                Documentation = Documentation,
                AbsenceCode = AbsenceCode,
                Comment = Comment,
                Minutes = Minutes,
                SessionLength = SessionLength
            };
        }

        public bool HasChanges(AbsenceItemViewModel other)
        {
            // The code counts as changed only by reference, and only when this side's CodeType is
            // not -1; a null code here against a set one counts as a change. SessionLength is
            // never compared, and other must not be null.
            return Documentation != other.Documentation ||
                (AbsenceCode != other.AbsenceCode && AbsenceCode?.CodeType != -1) ||
                Comment != other.Comment ||
                Minutes != other.Minutes;
        }
    }

    public class AbsenceViewModel
    {
        public enumAbsenceType AbsenceType { get; set; }
        public AbsenceItemViewModel DayAbsence { get; set; } = new AbsenceItemViewModel();
        public Dictionary<int, AbsenceItemViewModel> SessionAbsences { get; set; } = new Dictionary<int, AbsenceItemViewModel>();

        public AbsenceViewModel()
        {
        }

        public AbsenceViewModel(Dictionary<int, int> sessions)
        {
            foreach (var session in sessions)
            {
                // Minutes starts at the full session length: an entry 3 → 45 gives SessionLength
                // 45 and Minutes 45 under key 3.
                SessionAbsences.Add(session.Key, new AbsenceItemViewModel() { SessionLength = session.Value, Minutes = session.Value });
            }
        }

        public AbsenceViewModel Clone()
        {
            return new AbsenceViewModel()
            {
                AbsenceType = AbsenceType,
                DayAbsence = DayAbsence.Clone(),
                SessionAbsences = SessionAbsences.ToDictionary(x => x.Key, x => x.Value.Clone())
            };
        }

        public bool HasChanges(AbsenceViewModel other)
        {
            // Only this object's session keys are checked. Other must hold every one of them or
            // the lookup throws KeyNotFoundException, and sessions present only in other are
            // ignored.
            return AbsenceType != other.AbsenceType ||
               DayAbsence.HasChanges(other.DayAbsence) ||
               SessionAbsences.Any(x => x.Value.HasChanges(other.SessionAbsences[x.Key]));
        }
    }
}
