/*
 * Plain data for a group entry: id, title and thumbnail, the gp_sg fields as they arrive, and a
 * ProductBook list with a count. ProductCount is a separate field, so nothing here keeps it equal
 * to Products.Count.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class GroupItem
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Thumbnail { get; set; }
        
        public string gp_sg_productId { get; set; }
        public int gp_sg_yn { get; set; }
        public int is_a_gp_or_sg { get; set; }
        public int gp_sg_pack { get; set; }
        public string Group_title { get; set; }
        public List<ProductBook> Products { get; set; }
        public int ProductCount { get; set; }
    }

}
