/*
 * Absence code kinds: a whole day or single hours.
 */
namespace SybeDor.Core.Enums
{
    public enum enumAbsenceCodeType
    {
        NotSet = 0,
        Day = 1,
        Hour = 2
    }
}
