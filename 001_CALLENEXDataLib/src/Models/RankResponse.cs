/*
 * A product's rank in its genre, with genre_en and genre_my names, an integer error value and a
 * message. RankResponseMainClass wraps a list of these under Result.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
   public class RankResponse
    {
       public int Error { get; set; }

       public string genre_en { get; set; }

       public string genre_my { get; set; }

       public int Product_id { get; set; }

       public int Rank { get; set; }

       public string Msg { get; set; }
    }

   public class RankResponseMainClass
   {
       public List<RankResponse> Result { get; set; }
   }

}
