/*
 * Static page content: an integer Id, plus title, content, link and content type as strings.
 */
namespace CALLENEX.DataLib.Models
{
    public class StaticContent
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public string Link { get; set; }

        public string ContentType { get; set; }
    }
}
