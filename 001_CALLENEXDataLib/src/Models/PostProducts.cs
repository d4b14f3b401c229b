/*
 * Product filter made of lists of genres, categories, plans and languages, plus a single price,
 * search text and package, all held as strings.
 */
using System;
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
   public class PostProducts
    {
       public List<string> Genres { get; set; }
       /// <summary>
       /// A single string here, unlike the Price list in MasterData.
       /// </summary>
       public string Price { get; set; }
       public List<String> Categories { get; set; }
       public List<String> Plans { get; set; }
      public List<String> Language { get; set; }
      public string Search { get; set; }
      public string package { get; set; }
    }
}
