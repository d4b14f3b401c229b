/*
 * Media entry of Search.xml, read from the page, type, location and mimetype attributes, with the
 * title as element text. As a search hit it shows its Title, reports its type attribute, and jumps
 * to its Location rather than to a page number.
 */
using System.Xml.Serialization;

namespace CALLENEX.DataLib.Odyssey
{
    public class MediaElement : ISearchResult
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object.
        /// </summary>
        public MediaElement() { }

        [XmlAttribute("page")]
        public int PageNo { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("location")]
        public string Location { get; set; }

        [XmlAttribute("mimetype")]
        public string MimeType { get; set; }

        [XmlText]
        public string Title { get; set; }

        public string DisplayText
        {
            get
            {
                return Title;
            }
        }


        public string Jump
        {
            get
            {
                return Location;
            }
        }
    }
}
