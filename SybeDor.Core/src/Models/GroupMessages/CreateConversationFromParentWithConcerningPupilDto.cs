/*
 * Parent request: the pupil and participants from the base type, plus the first message text.
 */
namespace SybeDor.Core.Models.GroupMessages
{
    public class CreateConversationFromParentWithConcerningPupilDto : CreateConversationWithConcerningPupilDto
    {
        public string Message { get; set; }
    }
}
