/*
 * Plain data holder for an entry with an id, a title, a thumbnail and an IsGroup flag.
 */
namespace CALLENEX.DataLib.Models
{
    public class Group
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Thumbnail { get; set; }
        public bool  IsGroup { get; set; }
    }
}
