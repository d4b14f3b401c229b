/*
 * Package record with title, description, amount, daily price, period, trial settings, date range,
 * category, statuses and its product list. Amounts, dates and statuses are strings; only packCount
 * is numeric.
 */
using SQLite;
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class MagazinePackageHolder
    {
        /// <summary>
        /// sqlite-net primary key, so a second row with the same Id conflicts on a plain insert.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        public string package_title { get; set; }

        public string package_description { get; set; }

        public string package_amount { get; set; }

        public string price_daily { get; set; }

        public string package_period { get; set; }

        public string package_trial { get; set; }

        public string package_trail_days { get; set; }

        public int packCount { get; set; }

        public string Fromdate { get; set; }

        public string ToDate { get; set; }

        public string Category { get; set; }

        public string package_status { get; set; }

        public string delete_status { get; set; }

        public List<ProductBook> Products { get; set; }
    }
}
