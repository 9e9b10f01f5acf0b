/*
 * Holds attachment details listed by an integer file id, plus a separate holder for a file's raw
 * bytes and content type.
 */
namespace SybeDor.Core.Data.Dto
{
    public class AttachmentDto
    {
        public string Name { get; set; }
        public string ContentType { get; set; }
        public int  Size { get; set; }
        public int FileId { get; set; }
}

public class AttachmentContentDto
{
        public byte[] FileContent { get; set; }
        public string ContentType { get; set; }
}
}
