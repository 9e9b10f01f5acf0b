/*
 * Fetches the server's current date and time as a DateTime.
 */
using System;
using System.Threading.Tasks;

namespace SybeDor.Core.Interface
{
    public interface ISessionService
    {
        Task<DateTime> GetServerDateTime();
    }
}
