/*
 * Flags saying which sections, such as absence, grades, consents or evaluations, are available.
 */
namespace SybeDor.Core.Data.Dto
{
    public class SettingsDto
    {
        public bool IsAbsenceAvailable { get; set; }
        public bool IsTimeTableAvailable { get; set; }
        public bool IsSfoPresenceAvailable { get; set; }
        public bool IsGradesAvailable { get; set; }
        public bool IsConsentsAvailable { get; set; }
        public bool IsEvaluationsAvailable { get; set; }
    }
}
