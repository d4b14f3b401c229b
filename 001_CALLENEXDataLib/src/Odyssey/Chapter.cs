/*
 * One chapter entry: the start page comes from the page attribute and the title from the element
 * text.
 */
using System.Xml.Serialization;

namespace CALLENEX.DataLib.Odyssey
{
    public class Chapter
    {
        [XmlAttribute("page")]
        public int PageNo { get; set; }

        [XmlText]
        public string Title { get; set; }

        /// <summary>
        /// Returns the title, so a list of chapters shows their names.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
