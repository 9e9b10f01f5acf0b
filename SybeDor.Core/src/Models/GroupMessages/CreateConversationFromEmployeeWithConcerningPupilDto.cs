/*
 * Request for an employee starting conversations: one message, one entry per concerned pupil, an
 * organization id and an option number.
 */
using System;
using System.Collections.Generic;

namespace SybeDor.Core.Models.GroupMessages
{
    public class CreateConversationFromEmployeeWithConcerningPupilDto
    {
        public string Message { get; set; }
        public List<CreateConversationWithConcerningPupilDto> CreateConversationWithConcerningPupilModels { get; set; }
        /// <summary>
        /// OrganizationId is a public field rather than a property, and Newtonsoft still serializes
        /// it.
        /// </summary>
        public Guid OrganizationId;
        public int AlternativeForReceiversWithoutApp { get; set; }
    }
}
