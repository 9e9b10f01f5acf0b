/*
 * Decides whether a timetable session is running now or is still ahead. Session times are ticks
 * since midnight, compared with the server time's TimeOfDay.Ticks. A session on a date other than
 * the server date is never current.
 */
using System;

namespace SybeDor.Core.Helper
{
    public static class SessionCommonHelper
    {
        public static bool IsCurrentSession(long sessionStartTime, long sessionEndTime, DateTime timeTableDay,
            DateTime serverDateTime)
        {
            if (serverDateTime.Date == timeTableDay.Date) // It's today session
            {
                // It's today session
                if (serverDateTime.TimeOfDay.Ticks >= sessionStartTime &&
                    serverDateTime.TimeOfDay.Ticks <= sessionEndTime)
                    return true;
            }

            return false;
        }

        public static bool IsFutureSession(long sessionStartTime, DateTime timeTableDay, DateTime serverDateTime)
        {
            if (serverDateTime.Date < timeTableDay.Date)
                return true;

            if (serverDateTime.Date == timeTableDay.Date)
            {
                // The comparison is inclusive, so at exactly the start tick a session counts as
                // both future and current.
                return serverDateTime.TimeOfDay.Ticks <= sessionStartTime;
            }

            return false;
        }
    }
}
