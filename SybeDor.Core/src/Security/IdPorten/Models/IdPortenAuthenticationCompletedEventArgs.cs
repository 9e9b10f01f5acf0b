/*
 * Event data for a finished IdPorten sign-in: a success flag and the access, refresh and id tokens
 * that were received.
 */
using System;

namespace SybeDor.Core.Security.IdPorten.Models
{
    public class IdPortenAuthenticationCompletedEventArgs : EventArgs
    {
        public bool Success { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public string IdToken { get; set; }
    }
}
