/*
 * Newtonsoft.Json target for master data. Genre lists and category names come in under numeric
 * string keys, and JsonProperty maps those keys to named properties.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class MasterData
    {
        [JsonProperty("Genres")]
        public Genres Genre { get; set; }
        
        /// <summary>
        /// Price, Plans and Other have no JsonProperty attribute, so they bind by property name.
        /// </summary>
        public List<string> Price { get; set; }

        [JsonProperty("Categories")]
        public Categories Categories { get; set; }

        public List<string> Plans { get; set; }

        public List<string> Other { get; set; }
    }
    public class Genres
    {
        /// <summary>
        /// Here and in Categories, the JSON key "117" binds to Magazines, "119" to Journals and
        /// "152" to Books.
        /// </summary>
        [JsonProperty("117")]
        public List<string> Magazines { get; set; }

        [JsonProperty("119")]
        public List<string> Journals { get; set; }

        [JsonProperty("152")]
        public List<string> Books { get; set; }
    }

    public class Categories
    {
        [JsonProperty("117")]
        public string Magazines { get; set; }

        [JsonProperty("119")]
        public string Journals { get; set; }

        [JsonProperty("152")]
        public string Books { get; set; }

        /// <summary>
        /// Only Categories has a "118" key, which binds to Newspaper; Genres has no matching list.
        /// </summary>
        [JsonProperty(PropertyName = "118")]
        public string Newspaper { get; set; }
    }
}
