/*
 * Event data for an IdPorten failure: the error kind and a description, such as one from
 * IdPortenErrorEnumResolver.
 */
using SybeDor.Core.Enums;
using System;

namespace SybeDor.Core.Security.IdPorten.Models
{
    public class IdPortenErrorEventArgs : EventArgs
    {
        public enumIdPortenErrorType ErrorType { get; set; }
        public string Description { get; set; }
    }
}
