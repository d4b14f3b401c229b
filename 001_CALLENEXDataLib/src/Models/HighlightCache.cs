/*
 * Holds a data string for one bookId under an integer Id.
 */
namespace CALLENEX.DataLib.Models
{
    public class HighlightCache
    {
        public int Id { get; set; }
        public int bookId { get; set; }    
        public string data { get; set; }
    }
}
