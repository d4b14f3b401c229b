/*
 * Process-wide mutable state held in static members: prices, daily prices, durations, ids and item
 * counts for magazine, journal and book packs, plus the chosen valid packages, the current
 * purchase and a promotion's products. Nothing here synchronises access or resets values, so every
 * reader sees whatever was last assigned.
 */
using CALLENEX.DataLib.Models;
using System.Collections.Generic;

namespace CALLENEX.DataLib.Helpers
{
    public static class StaticProperties
    {
        /// <summary>
        /// Public field, false until some code sets it.
        /// </summary>
        public static bool LoadFromAPI = false;
        public static string MagazinePackPrice { get; set; }
        public static string JournalPackPrice { get; set; }
        public static string BookPackPrice { get; set; }
        public static string MagazinePackDailyPrice { get; set; }
        public static string JournalPackDailyPrice { get; set; }
        public static string BookPackDailyPrice { get; set; }
        public static string MagazinePackDuration { get; set; }
        public static string JournalPackDuration { get; set; }
        public static string BookPackDuration { get; set; }
        public static string MagazinePackId { get; set; }
        public static string JournalPackId { get; set; }
        public static string BookPackId { get; set; }
        /// <summary>
        /// Nullable, so an unset count (null) stays distinct from a count of zero.
        /// </summary>
        public static int? MagazinePackItemCount { get; set; } = null;
        public static int? JournalPackItemCount { get; set; } = null;
        public static int? BookPackItemCount { get; set; } = null;
        public static string BookPackTitle { get; set; }
        public static string ProductId { get; set; }
        /// <summary>
        /// These three are fields holding whole package objects; they are null until assigned.
        /// </summary>
        public static MagazinePackageHolder ValidMagazinePackage;
        public static MagazinePackageHolder ValidJournalPackage;
        public static Bookpack ValidBookPackage;
        public static string PurchaseType { get; set; }
        public static string PackageId { get; set; }

        public static List<ProductBook> DataOfPromotion;
    }

}
