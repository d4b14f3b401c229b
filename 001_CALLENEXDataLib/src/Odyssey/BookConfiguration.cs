/*
 * XML model of a book's Configuration.xml, which Odyssey reads through XmlSerializer. It holds
 * display flags and prefixes, an aspect ratio, and the chapter and page lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CALLENEX.DataLib.Odyssey
{
    [XmlRoot("Configuration")]
    public class BookConfiguration
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object.
        /// </summary>
        public BookConfiguration() { }

        public string Title { get; set; }
        public string Template { get; set; }
        public string BackgroundColor { get; set; }
        public bool ShowPDFExport { get; set; }
        public bool ShowPackageDownload { get; set; }
        public bool ShowToC { get; set; }
        public bool ShowSocialMedia { get; set; }
        public bool ShowHelp { get; set; }
        public bool ShowZoom { get; set; }
        public bool ShowSearch { get; set; }
        public bool ShowMedia { get; set; }
        public bool ShowInstructions { get; set; }
        public bool ShowNextPrevButton { get; set; }
        public bool ShowNavigationProgress { get; set; }
        public bool AllowKeyboardNavigation { get; set; }
        public bool AllowTouchNavigation { get; set; }
        public string TOCPrefix { get; set; }
        public string ChapterPrefix { get; set; }
        public bool Autoplay { get; set; }
        /// <summary>
        /// Written as "width:height" with integer parts, for example "4:3"; CalculateDimensions
        /// splits it at the colon.
        /// </summary>
        public string AspectRatio { get; set; }
        public int Width { get; set; }

        /// <summary>
        /// The items sit inside a Chapters element and take the element name Chapter from their
        /// type.
        /// </summary>
        [XmlArray("Chapters")]
        public List<Chapter> Chapters { get; set; }

        /// <summary>
        /// The items sit inside a Pages element as Page elements; their order gives the zero-based
        /// index used by GetPageSource.
        /// </summary>
        [XmlArray("Pages")]
        public List<Page> Pages { get; set; }
    }
}
