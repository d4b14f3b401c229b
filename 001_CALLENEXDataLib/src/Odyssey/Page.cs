/*
 * One page entry of Configuration.xml: title, description, type, a hard-page flag, and the
 * FileName that GetPageSource returns.
 */
using System.Xml.Serialization;

namespace CALLENEX.DataLib.Odyssey
{
    [XmlRoot("Page")]
    public class Page
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public bool IsHard { get; set; }
        public string FileName { get; set; }
    }
}
