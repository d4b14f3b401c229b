/*
 * Root of pack data: a list of pack descriptions and a list of pack rows.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class PackageDataJson
    {
        public List<PackDesc> pack_desc { get; set; }
        public List<PackRow> pack_rows { get; set; }

    }
}
