/*
 * Group data with a string Id, a title, a thumbnail and a product list; as in GroupItem,
 * ProductCount is stored apart from Products.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class GroupPackage
    {
        public string Id { get; set; }
        public string Group_title { get; set; }
        public string Thumbnail { get; set; }
        public int ProductCount { get; set; }
        public List<ProductBook> Products { get; set; }
    }
}
