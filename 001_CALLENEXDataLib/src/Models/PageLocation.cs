/*
 * Holds a page number together with an id, a title and a text snippet.
 */
namespace CALLENEX.DataLib.Models
{
    public class  PageLocation
    {
    public int   PageNumber { get; set; }
    public string Id { get; set; }
     public string  Title { get; set; }
    public string  TextSnippet { get; set; }
    } 
}
