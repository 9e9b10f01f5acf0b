/*
 * One entry of the selected-municipalities list that StorageService keeps as JSON, together with
 * its unread message count.
 */
namespace SybeDor.Core.Models
{
    public class MunicipalityModel
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public int UnreadMessagesCount { get; set; }
    }
}
