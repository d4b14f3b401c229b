/*
 * Pack description fields kept as they arrive. Id is typed object so any JSON value fits, and
 * amounts, periods and dates are strings.
 */
namespace CALLENEX.DataLib.Models
{
    public class PackDetails
    {
        public object Id { get; set; }
        public string package_title { get; set; }
        public string package_amount { get; set; }
        public string price_daily { get; set; }
        public string package_period { get; set; }
        /// <summary>
        /// package_trial is an integer, while package_trail_days is text.
        /// </summary>
        public int package_trial { get; set; }
        public string package_trail_days { get; set; }
        public int packCount { get; set; }
        public string Fromdate { get; set; }
        public string ToDate { get; set; }
        public string Category { get; set; }
        public string pack_cover { get; set; }
    }
}
