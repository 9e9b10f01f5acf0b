/*
 * Display text and target URL for one external link.
 */
namespace SybeDor.Core.Data.Dto
{
    public class LinkDto
    {
        public string Text { get; set; }
        public string Url { get; set; }
    }
}
