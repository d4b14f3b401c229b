/*
 * Model of Search.xml with a search over it. Find first collects media elements whose title
 * contains the key, then adds one SearchPage result for each matching term of each page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace CALLENEX.DataLib.Odyssey
{
    [XmlRoot("Search")]
    public class Search
    {
        [XmlArray("Pages")]
        [XmlArrayItem("Page")]
        public List<SearchPage> Pages { get; set; }

        [XmlArray("MediaElements")]
        public List<MediaElement> MediaElements { get; set; }

        /// <summary>
        /// Matching uses string.Contains, which is case-sensitive. For example, key "sun" on page 3
        /// with terms "Sunday" and "sunset" yields only "sunset", with Jump "3". Media hits come
        /// before page hits in the result.
        /// </summary>
        public IEnumerable<ISearchResult> Find(string key)
        {
            var result = new List<ISearchResult>();

            if (MediaElements != null)
            {
                result.AddRange(MediaElements.Where(x => x.DisplayText.Contains(key)));
            }
            if (Pages != null)
            {
                foreach (var page in Pages)
                {
                    // Each hit is a new SearchPage that carries only the matched term and the page
                    // number, not the page's Terms list.
                    var extractedTerms = page.Terms.Where(x => x.Contains(key)).Select(y => new SearchPage { DisplayText = y, PageNo = page.PageNo });
                    if (extractedTerms != null)
                    {
                        result.AddRange(extractedTerms);
                    }
                }
            }

            return result;
        }
    }

    public class SearchPage : ISearchResult
    {
        [XmlAttribute("page")]
        public int PageNo { get; set; }

        [XmlElement("Term")]
        public List<string> Terms { get; set; }

        /// <summary>
        /// Find sets this to the matched term on the results it creates.
        /// </summary>
        public string DisplayText { get; set; }

        public string Type { get { return "Text"; } }
        public string Jump { get { return PageNo.ToString(); } }
    }
}
