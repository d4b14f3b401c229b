/*
 * Stored message keyed by its string ID.
 */
using SQLite;

namespace CALLENEX.DataLib.Models
{
    public class Notification
    {
        [PrimaryKey]
        public string ID { get; set; }
        public string Message { get; set; }
    }
}
