/*
 * Event data for a userinfo lookup: a success flag, the Nin value and the user's locale.
 */
using System;

namespace SybeDor.Core.Security.IdPorten.Models
{
    public class IdPortenUserInfoRetrievedEventArgs : EventArgs
    {
        public bool Success { get; set; }
        public string Nin { get; set; }
        public string Locale { get; set; }
    }
}
