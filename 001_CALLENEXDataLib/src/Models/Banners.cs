/*
 * SQLite row for a banner; Id is a plain primary key, so its value comes from the data and not
 * from the database.
 */
using SQLite;

namespace CALLENEX.DataLib.Models
{
    public class Banners
    {
        [PrimaryKey]
        public int Id { get; set; }
        public string Title { get; set; }
        public string Image { get; set; }
        public string Link { get; set; }
        public string Device { get; set; }

    }
}
