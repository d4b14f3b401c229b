/*
 * SQLite row for one bookmark, with flags the sync code reads: IsDeleted marks rows removed
 * offline, and IsAdded keeps a row from being pruned when the server list lacks it.
 */
using SQLite;

namespace CALLENEX.DataLib.Models
{
    /// <summary>
    /// Bookmark row. The location must be unique within one book.
    /// </summary>
    public class Bookmark
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int custId { get; set; }
        /// <summary>
        /// bookId and location together form the unique BookLocation index, in that column order.
        /// </summary>
        [Indexed(Name = "BookLocation", Order = 1, Unique = true)]
        public int bookId { get; set; }
        [Indexed(Name = "BookLocation", Order = 2, Unique = true)]
        public string location { get; set; }
        public string date { get; set; }
        public string bookmark_text { get; set; }
        public string Timestamp { get; set; }
        public bool IsAdded { get; set; }
        public bool IsDeleted { get; set; }
        public bool PendingAdded { get; set; }
        public bool PendingDeleted { get; set; }
    }
}
