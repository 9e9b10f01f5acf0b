/*
 * Request part naming the pupil a conversation concerns and the person ids to include.
 */
using System.Collections.Generic;

namespace SybeDor.Core.Models.GroupMessages
{
    public class CreateConversationWithConcerningPupilDto
    {
        public int ConcerningPersonId { get; set; }
        public List<int> ParticipantPersonBaseIds { get; set; }
    }
}
