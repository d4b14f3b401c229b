/*
 * Stored record of a product the user holds, keyed by the integer productID. It carries pack,
 * purchase, subscription, download, back-issue and payment details, and nearly every value,
 * including dates and price, is a string.
 */
using SQLite;

namespace CALLENEX.DataLib.Models
{
    public class MyProduct
    {
        /// <summary>
        /// sqlite-net primary key, so there is one row per productID. Unlike ProductBook, the key
        /// here is an int.
        /// </summary>
        [PrimaryKey]
        public int productID { get; set; }

        /// <summary>
        /// Declared virtual, so a subclass can override it; none of the other members are virtual.
        /// </summary>
        public virtual string Product_Pack_ID { get; set; }

        public string Product_Pack_Title { get; set; }

        public string Product_Pack_Category { get; set; }

        public string Author { get; set; }

        public string Purchasetype { get; set; }

        public string Thumbnail { get; set; }

        /// <summary>
        /// Nullable int, so a missing frequency stays null rather than becoming 0.
        /// </summary>
        public int? sub_frequency { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string LastRead { get; set; }

        public string Product_Availability { get; set; }

        public string Content_Access { get; set; }

        public string Downloadurl { get; set; }

        public string Extension { get; set; }

        public string BKYear { get; set; }

        public string BKMonth { get; set; }

        public string BKVolume { get; set; }

        public string BKIssue { get; set; }

        public string TransactionDate { get; set; }

        public string PaymentStatus { get; set; }

        public string Subscribe_Status { get; set; }

        public string Message { get; set; }

        public string ponid { get; set; }

        public string price { get; set; }

        public string Genre { get; set; }

        public string last_download_read { get; set; }

        public string filesize { get; set; }
    }
}
