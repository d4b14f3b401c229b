/*
 * Fetches magazine and journal packages from the remote API and mirrors their products into the
 * local SQLite database as ProductBook rows. GetMagazinePackage picks the subscriber's valid
 * package, publishes it through StaticProperties and caches it as JSON. UpdatePackageData and
 * UpdateJournalData replace the stored rows of category "117" or "119" with the products of one
 * package id, then read that category back. GetPackageData serves category "117" from the database
 * first and waits on the network only when nothing is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CALLENEX.DataLib.API;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;

using Newtonsoft.Json;

using SQLite.Net;
using System.Threading.Tasks;
using Type = CALLENEX.DataLib.API.Type;

namespace CALLENEX.DataLib
{
    public partial class DataManager
    {
        /// <summary>
        /// Returns the last package in the response that passes the validity test, an empty holder
        /// when none passes, or null when the request yields no list. StaticProperties are set only
        /// for valid packages, so when none is valid they keep whatever an earlier call left there.
        /// </summary>
        public async Task<MagazinePackageHolder> GetMagazinePackage(string phoneNumber)
        {
            // Key of the cache row written below; reusing the same key makes InsertOrReplace
            // overwrite the previous snapshot instead of adding another row.
            string recordId = "MagazinePackage";
            List<MagazinePackageHolder> packageList = await Request.GetData<List<MagazinePackageHolder>>(Type.GetMagazinePack, phoneNumber);
            MagazinePackageHolder newResult = new MagazinePackageHolder();

            if (packageList == null)
            {
                return null;
            }

            foreach (MagazinePackageHolder element in packageList)
            {
                // DateTime.Parse throws on a null or unparseable ToDate, which ends the whole call
                // before anything is cached.
                var toDate = DateTime.Parse(element?.ToDate);

                // The comparison is strict: a package whose ToDate parses to today's midnight is
                // not valid, because DateTime.Today is also that midnight.
                bool isValid = element.package_status.Equals("1") && element.delete_status.Equals("0") && DateTime.Today < toDate;

                if (isValid)
                {
                    // There is no break, so when several packages are valid the later one in the
                    // list overwrites both newResult and the static properties.
                    newResult = element;

                    StaticProperties.MagazinePackId = element?.Id;
                    StaticProperties.MagazinePackPrice = element?.package_amount;
                    StaticProperties.MagazinePackDailyPrice = element?.price_daily;
                    StaticProperties.ValidMagazinePackage = element;
                }
            }

            // Written even when no package was valid, in which case the JSON is that of an empty
            // holder; 30 is the cache lifetime in minutes recorded on the row.
            this.Database.InsertOrReplace(new ItemHashTable() { Id = recordId, Data = JsonConvert.SerializeObject(newResult), Updated = DateTime.Now, CacheFrequencyMinutes = 30 });

            // The projection is lazy: it runs only when InsertOrIgnoreAll enumerates it. It is
            // null when the holder has no Products.
            var resultList = newResult?.Products?.Select(result =>
            {
                return new ProductBook
                {
                    ID = result.ID,
                    Title = result.Title,
                    Category = result.Category,
                    Thumbnail = result.Thumbnail,
                    Excerpt = result.Excerpt,
                    Author = result.Author,
                    Fromdate = result.Fromdate,
                    Todate = result.Todate,
                    RegularPrice = result.RegularPrice,
                    SalePrice = result.SalePrice,
                    ListPriceRent = result.ListPriceRent,
                    RentDuration = result.RentDuration,
                    Genre = result.Genre,
                    Publisher = result.Publisher,
                    Language = result.Language,
                    ISBN = result.ISBN,
                    Ranking = result.Ranking,
                    DataSize = result.DataSize,
                    DataBonusBuy = result.DataBonusBuy,
                    DataBonusRent = result.DataBonusRent,
                    Link = result.Link,
                    BKYear = result.BKYear,
                    BKMonth = result.BKMonth,
                    BKVolume = result.BKVolume,
                    BKIssue = result.BKIssue,
                    ActuaLSalePrice = result.ActuaLSalePrice,
                    InPackage = result.InPackage,
                    WishlistAddedDate = result.WishlistAddedDate,
                    isRepeated = result.isRepeated,
                    LastRead = result.LastRead
                };
            });

            // Insert-or-ignore skips rows that conflict with stored ones, so products already in
            // the table keep their stored field values.
            this.Database.InsertOrIgnoreAll(resultList);
            this.Database.Commit();

            return newResult;
        }

        /// <summary>
        /// Refreshes the stored category "119" rows from the journal package whose Id equals
        /// PackageId. Returns an empty list when offline, null when the package is missing or has
        /// no products, and otherwise the rows stored under exactly "119".
        /// </summary>
        public async Task<List<ProductBook>> UpdateJournalData(string PackageId)
        {
            if (NetworkHelper?.IsNetworkAvailable() == false)
            {
                OnNetworkFailure?.Invoke();

                return new List<ProductBook>();
            }

            var number = "";

            // Without a stored number the request is still made, using "0" as the number.
            if (MobileNumber == null)
            {
                number = "0";
            }

            else
            {
                number = MobileNumber.ToString();
            }

            var packageList = await Request.GetData<List<MagazinePackageHolder>>(Type.GetJournalPack, number);

            // string.Equals is an ordinal, case-sensitive match. When no package matches, the
            // result is null and the code takes the no-data branch.
            var magazinePackage = packageList?.FirstOrDefault(x => x.Id.Equals(PackageId));


            var magazineResult = magazinePackage?.Products;

            if (magazineResult == null)
            {
                FailureMessage?.Invoke("No data received");

                // FirstOrDefault on an empty list gives null, so this returns null rather than an
                // empty list, and the existing rows stay untouched.
                return new List<MagazinePackageHolder>().FirstOrDefault()?.Products;
            }

            // Deletion matches any category containing "119" after lowercasing, for example
            // "1190". The final read matches "119" exactly, so rows like that are removed without
            // being returned.
            var previousMagazineData = Database.Table<ProductBook>()
                .Where(x => x.Category.ToLower().Contains("119")).ToList();

            foreach (ProductBook element in previousMagazineData)
            {
                // Deleting first lets products that were dropped from the package disappear
                // locally and lets changed products be stored anew. Otherwise the insert-or-ignore
                // below would keep the old rows.
                Database.Delete<ProductBook>(element.ID);
            }

            var resultList = magazineResult.Select(result =>
            {
                return new ProductBook
                {
                    ID = result.ID,
                    Title = result.Title,
                    Category = result.Category,
                    Thumbnail = result.Thumbnail,
                    Excerpt = result.Excerpt,
                    Author = result.Author,
                    Fromdate = result.Fromdate,
                    Todate = result.Todate,
                    RegularPrice = result.RegularPrice,
                    SalePrice = result.SalePrice,
                    ListPriceRent = result.ListPriceRent,
                    RentDuration = result.RentDuration,
                    Genre = result.Genre,
                    Publisher = result.Publisher,
                    Language = result.Language,
                    ISBN = result.ISBN,
                    Ranking = result.Ranking,
                    DataSize = result.DataSize,
                    DataBonusBuy = result.DataBonusBuy,
                    DataBonusRent = result.DataBonusRent,
                    Link = result.Link,
                    BKYear = result.BKYear,
                    BKMonth = result.BKMonth,
                    BKVolume = result.BKVolume,
                    BKIssue = result.BKIssue,
                    ActuaLSalePrice = result.ActuaLSalePrice,
                    InPackage = result.InPackage,
                    WishlistAddedDate = result.WishlistAddedDate,
                    isRepeated = result.isRepeated,
                    LastRead = result.LastRead
                };
            });

            Database.InsertOrIgnoreAll(resultList);
            Database.Commit();

            var productList = Database.Table<ProductBook>().Where(x => x.Category == "119").ToList();

            if (productList == null)
            {
                return new List<ProductBook>();
            }

            // ToList never yields null, so callers of this path always get a list, which may be
            // empty.
            return Database.Table<ProductBook>().Where(x => x.Category == "119").ToList();
        }

        /// <summary>
        /// A cache-first read of category "117". When rows are stored, it returns them at once and
        /// refreshes them in the background, so fresh data appears only on a later call. When
        /// nothing is stored, it waits for the download and returns that method's result, which may
        /// be null.
        /// </summary>
        public async Task<List<ProductBook>> GetPackageData(string PackageId)
        {
            var packageData = Database.Table<ProductBook>().Where(x => x.Category == "117").ToList();

            if (packageData.Any())
            {
                // Not awaited, so this call's network-failure callbacks, deletions and inserts can
                // happen after GetPackageData has already returned.
                UpdatePackageData(PackageId);

                return packageData;
            }

            return await UpdatePackageData(PackageId);
        }

        /// <summary>
        /// The same refresh as UpdateJournalData, but for magazine packages and category "117".
        /// GetPackageData uses it both for the background refresh and for the first load.
        /// </summary>
        public async Task<List<ProductBook>> UpdatePackageData(string PackageId)
        {
            if (NetworkHelper?.IsNetworkAvailable() == false)
            {
                OnNetworkFailure?.Invoke();

                return new List<ProductBook>();
            }

            var number = "";

            if (MobileNumber == null)
            {
                number = "0";
            }

            else
            {
                number = MobileNumber.ToString();
            }

            // This is the same endpoint as GetMagazinePackage, but here the package is chosen by
            // Id instead of by status and expiry.
            var packageList = await Request.GetData<List<MagazinePackageHolder>>(Type.GetMagazinePack, number);

            var magazinePackage = packageList?.FirstOrDefault(x => x.Id.Equals(PackageId));


            var magazineResult = magazinePackage?.Products;

            if (magazineResult == null)
            {
                FailureMessage?.Invoke("No data received");

                return new List<MagazinePackageHolder>().FirstOrDefault()?.Products;
            }

            // Contains after lowercasing removes any category holding "117", while the rows
            // returned below are read by exact match.
            var previousMagazineData = Database.Table<ProductBook>()
                .Where(x => x.Category.ToLower().Contains("117")).ToList();

            foreach (ProductBook element in previousMagazineData)
            {
                Database.Delete<ProductBook>(element.ID);
            }

            var resultList = magazineResult.Select(result =>
            {
                return new ProductBook
                {
                    ID = result.ID,
                    Title = result.Title,
                    Category = result.Category,
                    Thumbnail = result.Thumbnail,
                    Excerpt = result.Excerpt,
                    Author = result.Author,
                    Fromdate = result.Fromdate,
                    Todate = result.Todate,
                    RegularPrice = result.RegularPrice,
                    SalePrice = result.SalePrice,
                    ListPriceRent = result.ListPriceRent,
                    RentDuration = result.RentDuration,
                    Genre = result.Genre,
                    Publisher = result.Publisher,
                    Language = result.Language,
                    ISBN = result.ISBN,
                    Ranking = result.Ranking,
                    DataSize = result.DataSize,
                    DataBonusBuy = result.DataBonusBuy,
                    DataBonusRent = result.DataBonusRent,
                    Link = result.Link,
                    BKYear = result.BKYear,
                    BKMonth = result.BKMonth,
                    BKVolume = result.BKVolume,
                    BKIssue = result.BKIssue,
                    ActuaLSalePrice = result.ActuaLSalePrice,
                    InPackage = result.InPackage,
                    WishlistAddedDate = result.WishlistAddedDate,
                    isRepeated = result.isRepeated,
                    LastRead = result.LastRead
                };
            });

            Database.InsertOrIgnoreAll(resultList);
            Database.Commit();

            var productList = Database.Table<ProductBook>().Where(x => x.Category == "117").ToList();

            return Database.Table<ProductBook>().Where(x => x.Category == "117").ToList();
        }
    }
}
