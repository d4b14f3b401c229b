/*
 * Product row that sqlite-net stores in the ProductBook table, keyed by the string ID; most
 * details, including prices, dates, sizes and ranking, are strings. The link to Promotions is kept
 * as PromotionId, marked as a foreign key for SQLiteNetExtensions. Promotion, id and PackageList
 * are [Ignore]d, so they live only in memory.
 */
using SQLite;
using System.Collections.Generic;
using SQLiteNetExtensions.Attributes;

namespace CALLENEX.DataLib.Models
{
    /// <summary>
    /// Pins the table name, so renaming the class keeps the same table.
    /// </summary>
    [Table("ProductBook")]
    public class ProductBook
    {
        /// <summary>
        /// String primary key, so rows with equal ID conflict on a plain insert.
        /// </summary>
        [PrimaryKey]
        public string ID { get; set; }

        public string Title { get; set; }

        public string Category { get; set; }

        public string Thumbnail { get; set; }

        public string Excerpt { get; set; }

        public string Author { get; set; }

        public string Fromdate { get; set; }

        public string Todate { get; set; }

        /// <summary>
        /// Prices are strings, so comparing or adding them needs parsing first.
        /// </summary>
        public string RegularPrice { get; set; }

        public string SalePrice { get; set; }

        public string ListPriceRent { get; set; }

        public string RentDuration { get; set; }

        public string Genre { get; set; }

        public string Publisher { get; set; }

        public string Language { get; set; }

        public string ISBN { get; set; }

        public string Ranking { get; set; }

        public string DataSize { get; set; }

        public string DataBonusBuy { get; set; }

        public string DataBonusRent { get; set; }

        public string Link { get; set; }

        public string BKYear { get; set; }

        public string BKMonth { get; set; }

        public string BKVolume { get; set; }

        public string BKIssue { get; set; }

        public string ActuaLSalePrice { get; set; }

        public string InPackage { get; set; }

        /// <summary>
        /// Declares this column as the foreign key to Promotions, for SQLiteNetExtensions
        /// relationship handling.
        /// </summary>
        [ForeignKey(typeof(Promotions))]
        public string PromotionId { get; set; }

        /// <summary>
        /// Not a column. sqlite-net skips it, so after a plain read it is null until code sets it.
        /// </summary>
        [Ignore]
        public virtual Promotions Promotion { get; set; }

        public string WishlistAddedDate { get; set; }

        /// <summary>
        /// Stored as a column; false by default.
        /// </summary>
        public bool isRepeated { get; set; }

        public bool IsGroup { get; set; }

        public string Downloadurl { get; set; }

        public string extension { get; set; }

        /// <summary>
        /// LastRead and last_read differ by the underscore, so they stay distinct columns even
        /// though SQLite column names ignore case.
        /// </summary>
        public string LastRead { get; set; }

        public string last_read { get; set; }

        public string GenreID { get; set; }

        public string last_download_read { get; set; }

        public string filesize { get; set; }

        public string RentCampaignPrice { get; set; }

        public string RentCampaignEndDate { get; set; }

        /// <summary>
        /// A separate string column. It is not the key; ID is.
        /// </summary>
        public string productID { get; set; }

        public string PackId { get; set; }

        /// <summary>
        /// The numeric product id; not stored, since SQLite column names ignore case and ID is the key.
        /// </summary>
        [Ignore]
        public int id { get; set; }

        /// <summary>
        /// The packages that hold this product, each with its own download URL.
        /// </summary>
        [Ignore]
        public List<ProductPackage> PackageList { get; set; }
    }
}
