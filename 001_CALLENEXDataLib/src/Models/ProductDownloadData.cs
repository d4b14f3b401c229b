/*
 * Stored download details for a product (URL, file extension and size), keyed by the integer Id.
 */
using SQLite;

namespace CALLENEX.DataLib.Models
{
    public class ProductDownloadData
    {
        [PrimaryKey]
        public int Id { get; set; }

        public string DownloadUrl { get; set; }

        public string Extension { get; set; }

        public string filesize { get; set; }
    }
}
