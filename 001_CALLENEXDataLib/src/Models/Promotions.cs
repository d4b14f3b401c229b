/*
 * Promotion row in the Promotions table, keyed by the string Id, with package title, amount, count
 * and date range. Its products and groups are [Ignore]d and live only in memory.
 */
using SQLite;
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    [Table("Promotions")]
    public class Promotions
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Title { get; set; }

        public string package_title { get; set; }

        public string package_amount { get; set; }

        public int packCount { get; set; }

        public string Fromdate { get; set; }

        public string ToDate { get; set; }

        /// <summary>
        /// Nullable int that defaults to 0 rather than null; ProductBook and PromotionMetaData hold
        /// IsGroup as a bool instead.
        /// </summary>
        public int? IsGroup { get; set; } = 0;

        /// <summary>
        /// Virtual and not stored, so it has to be filled separately after a row is loaded.
        /// </summary>
        [Ignore]
        public virtual IEnumerable<ProductBook> Products { get; set; }

        [Ignore]
        public virtual IEnumerable<Group> Groups { get; set; }
    }
}
