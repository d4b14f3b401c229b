/*
 * Pairs a list of products with total_records, which is held as a string.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class ProductBookHolder
    {
        public string total_records { get; set; }

        public List<ProductBook> Products { get; set; }
    }
}
