/*
 * Internal SQLite key-value table; Key is the primary key and Value is indexed for lookups by
 * value.
 */
using SQLite;

namespace CALLENEX.DataLib.Models
{
    class Configuration
    {
        [PrimaryKey]
        public string Key { get; set; }
        [Indexed]
        public string Value { get; set; }
    }
}
