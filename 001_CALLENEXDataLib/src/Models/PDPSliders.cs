/*
 * Groups three lists: related and series products as ProductBook items, and back numbers as
 * BackNumbers items.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class PDPSliders
    {
        public List<ProductBook> Related { get; set; }
        public List<ProductBook> Series { get; set; }

        public List<BackNumbers> BackNumbers { get; set; }
    }
}
