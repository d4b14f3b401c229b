using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite.Net;
using CALLENEX.DataLib.API;
using mptlib = CALLENEX.DataLib.API;
using CALLENEX.DataLib.Models;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CALLENEX.DataLib.Helpers;
using Newtonsoft.Json;
using System.Net.Http;
using SQLite;
using IO = System.IO;

namespace CALLENEX.DataLib
{
    public partial class DataManager
    {
        #region Must Call Methods

        /// <summary>
        /// Fetches the user's journal packs for the phone number and keeps the last entry in the
        /// list that is active, not deleted and not yet expired. That entry fills the
        /// StaticProperties pack fields and is cached, and its products are written to the
        /// database. If no entry qualifies, an empty holder is cached and returned. Null comes back
        /// only when the service returned nothing.
        /// </summary>
        public async Task<MagazinePackageHolder> GetMagazinePackageData(string phoneNumber)
        {
            try
            {
                // Key of the cache row that holds the chosen package as JSON; a later call
                // replaces the row.
                string packageKey = "JournalPackageHolder";
                var response = await Request.GetData<List<MagazinePackageHolder>>(mptlib.Type.GetJournalPack, phoneNumber);
                MagazinePackageHolder package = new MagazinePackageHolder();
                if (response != null)
                {
                    foreach (var validPackage in response)
                    {
                        var result = validPackage;
                        // The end date is parsed before the status check, so every entry must
                        // carry a parsable ToDate, even inactive ones. Otherwise DateTime.Parse
                        // throws and the exception leaves the method.
                        var enddata = DateTime.Parse(result?.ToDate);
                        // Status and delete flags are compared as strings; "1" means active and
                        // "0" means not deleted.
                        if (validPackage.package_status.Equals("1") && validPackage.delete_status.Equals("0"))
                        {
                            // The comparison is strict, so a pack whose ToDate is today is already
                            // treated as expired. Later matches overwrite earlier ones, so the
                            // last valid entry in the list wins.
                            if (DateTime.Today < enddata)
                            {
                                package = result;
                                StaticProperties.JournalPackId = validPackage?.Id;
                                StaticProperties.JournalPackPrice = validPackage?.package_amount;
                                StaticProperties.JournalPackDailyPrice = validPackage?.price_daily;
                                StaticProperties.ValidJournalPackage = validPackage;
                            }
                        }
                    }
                    // Written even when nothing matched, so the cache then holds a serialized
                    // empty holder with a 30-minute refresh window.
                    Database.InsertOrReplace(new ItemHashTable
                    {
                        Id = packageKey,
                        Data = JsonConvert.SerializeObject(package),
                        Updated = DateTime.Now,
                        CacheFrequencyMinutes = 30
                    });
                    // Copies each package product into a ProductBook row, field by field; a field
                    // added to ProductBook must be added here too or it stays unset.
                    var data = package?.Products?.Select(result => new ProductBook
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
                    });
                    // InsertOrIgnore leaves rows that already exist with the same key untouched,
                    // so products stored earlier are not refreshed with newer values from the
                    // package.
                    Database.InsertOrIgnoreAll(data);
                    Database.Commit();
                    return package;
                }
                return null;
            }
            catch (Exception ex)
            {
                // A bare throw rethrows with the original stack trace; the catch only marks where
                // failures pass through.
                throw;
            }
        }

        /// <summary>
        /// Startup sequence: journal pack, book pack, then the magazine pack, each awaited in turn,
        /// so StaticProperties are set before the product update and the background download start.
        /// </summary>
        public async Task InitializeApp()
        {
            try
            {
                var journalTask = await GetNewJournalPackData();
                if (journalTask != null)
                {
                    // Only the first pack_desc entry is used; an empty list makes the indexer
                    // throw, and the catch below rethrows it.
                    var package = journalTask.package_data_json.pack_desc[0].Pack_details;
                    // If package is null the whole expression is null, so the static id becomes
                    // null rather than an empty string.
                    StaticProperties.JournalPackId = package?.Id.ToString();
                    StaticProperties.JournalPackPrice = package?.package_amount;
                    StaticProperties.JournalPackDailyPrice = package?.price_daily;
                    StaticProperties.JournalPackDuration = package?.package_period;
                    StaticProperties.JournalPackItemCount = package?.packCount;
                }
                var bookpackTask = await GetBookpackData();
                if (bookpackTask != null)
                {
                    // Same first-entry rule as the journal pack; only the book pack also stores a
                    // title.
                    var package = bookpackTask.package_data_json.pack_desc[0].Pack_details;
                    StaticProperties.BookPackId = package?.Id.ToString();
                    StaticProperties.BookPackPrice = package?.package_amount;
                    StaticProperties.BookPackDailyPrice = package?.price_daily;
                    StaticProperties.BookPackDuration = package?.package_period;
                    StaticProperties.BookPackItemCount = package?.packCount;
                    StaticProperties.BookPackTitle = package?.package_title;
                }
                // The magazine pack's id and prices, which a magazine item's page orders with.
                await GetMagazinePackage(MobileNumber ?? "0");

                // Owned products are refreshed only for a logged-in user; anonymous sessions skip
                // straight to the download start.
                if (IsLoggedIn)
                {
                    UpdateMyProducts();
                }
                StartBackgroundDownload();
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
        #region Download
        /// <summary>
        /// Asks the server for the file URL of one product, then records that URL and extension
        /// both in the user's cached pack product list and in a ProductDownloadData row. If the
        /// server's first result has error other than 1, an empty ProductBook is returned and
        /// nothing is stored.
        /// </summary>
        public async Task<ProductBook> DownloadProduct(string packId, string productId, ProductBook product)
        {
            try
            {
                var response = await Request.Get<ResponseModel>(mptlib.Type.DownloadUrl, UserId, productId);
                // FirstOrDefault gives null on an empty result, and the next line then throws a
                // NullReferenceException.
                var result = response.Result.FirstOrDefault();
                var fileUrl = result.file_url;
                // The pack's product list is fetched and cached first if absent, because the First
                // call below requires the row to exist.
                if (!(Database.Table<ItemHashTable>().Any(x => x.Id == packId + "_PackProducts")))
                {
                    await UpdatePackageContentOfUser(packId);
                }

                var productsOfUserPackage = Database.Table<ItemHashTable>().First(x => x.Id == packId + "_PackProducts");
                var convertedData = JsonConvert.DeserializeObject<ProductBookHolder>(productsOfUserPackage.Data);
                var productInUserPackage = new ProductBook();
                // The code takes error == 1 as the case where the download details are usable.
                if (result.error == 1)
                {
                    productInUserPackage = convertedData?.Products?.FirstOrDefault(p => p.ID.Equals(productId));

                    if (productInUserPackage != null)
                    {
                        productInUserPackage.Downloadurl = fileUrl;
                        productInUserPackage.extension = result.extension;
                    }
                    else
                    {
                        // The caller's product object is changed in place and appended to the
                        // cached list, so the caller sees the new URL too.
                        productInUserPackage = product;
                        productInUserPackage.Downloadurl = fileUrl;
                        productInUserPackage.extension = result.extension;
                        convertedData?.Products?.Add(productInUserPackage);
                        if (NetworkHelper.IsNetworkAvailable())
                        {
                            // Not awaited: the server refresh runs on its own while this method
                            // goes on to save the local list.
                            UpdatePackageContentOfUser(packId);
                        }
                    }

                    // Keeps the old Updated stamp so saving the URL does not reset how old the
                    // cache is for the 30-minute refresh check.
                    Database.InsertOrReplace(new ItemHashTable
                    {
                        Id = packId + "_PackProducts",
                        Data = JsonConvert.SerializeObject(convertedData),
                        Updated = productsOfUserPackage.Updated,
                        CacheFrequencyMinutes = 30
                    });

                    ProductDownloadData downloadObject = new ProductDownloadData();
                    // The product id must be numeric; Int32.Parse throws on values such as "abc".
                    downloadObject.Id = Int32.Parse(productId);
                    downloadObject.DownloadUrl = result?.file_url;
                    downloadObject.Extension = result.extension;
                    // Update-or-insert keyed by the numeric id, so each product has at most one
                    // download row.
                    if (Database.Table<ProductDownloadData>().Any(x => x.Id == downloadObject.Id))
                    {
                        Database.Update(downloadObject);
                    }
                    else
                    {
                        Database.Insert(downloadObject);
                    }

                    return productInUserPackage;
                }
                else
                {

                    return new ProductBook();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Logs a reader event and stamps the product's LastRead with the current time in the
        /// cached pack list. Despite the name, no duration is stored.
        /// </summary>
        public async Task UpdateTimeSpentOnProduct(string packId, string productId, string category)
        {
            // Sent outside the try, so a failure when posting the event is not swallowed by the
            // catch below.
            Request.PostEvents(mptlib.Type.LogEvent, "13", "From reader", MobileNumber, category, null, productId, "3");
            try
            {
                if (!(Database.Table<ItemHashTable>().Any(x => x.Id == packId + "_PackProducts")))
                {
                    await UpdatePackageContentOfUser(packId);
                }
                var packProducts = Database.Table<ItemHashTable>().First(x => x.Id == packId + "_PackProducts");
                var convertedData = JsonConvert.DeserializeObject<ProductBookHolder>(packProducts.Data);
                var productInUserPackage = convertedData?.Products?.FirstOrDefault(p => p.ID.Equals(productId));
                if (productInUserPackage != null)
                {
                    // DateTime.ToString uses the current culture, so the stored text format
                    // depends on device settings.
                    var lastReadDate = DateTime.Now.ToString();
                    productInUserPackage.LastRead = lastReadDate;
                    // Rewrites the whole cached list and keeps its Updated time, as in
                    // DownloadProduct.
                    Database.InsertOrReplace(new ItemHashTable
                    {
                        Id = packId + "_PackProducts",
                        Data = JsonConvert.SerializeObject(convertedData),
                        Updated = packProducts.Updated,
                        CacheFrequencyMinutes = 30
                    });
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region File Manager

        /// <summary>
        /// Removes a downloaded book's database record, its bookmarks and its highlights entry,
        /// then the file itself. The file goes last, so a database error leaves it on disk.
        /// </summary>
        public async Task DeleteProduct(string bookId)
        {
            try
            {
                var response = Database.Table<DownloadBook>().FirstOrDefault(x => x.BookId.Equals(bookId));
                var bookmarks = Database.Table<Bookmark>().Where(x => x.bookId.Equals(bookId))?.ToList();
                // Highlights live in the shared hash table under the book id plus "_Highlights".
                var highlights = Database.Table<ItemHashTable>().FirstOrDefault(x => x.Id.Equals(bookId + "_Highlights"));

                if (response != null)
                {
                    Database.Delete<DownloadBook>(response.Id);
                }
                if (bookmarks != null)
                {
                    foreach (var bookmark in bookmarks)
                    {
                        Database.Delete<Bookmark>(bookmark.Id);
                    }
                }
                if (highlights != null)
                {
                    Database.Delete<ItemHashTable>(highlights.Id);
                }

                DataManager.FileManager.DeleteFile(bookId);

            }
            catch (Exception ex)
            {
                throw;
            }

        }

        #endregion
        #region Config

        /// <summary>
        /// Stores the language under a fixed configuration key, replacing any earlier choice. Any
        /// exception is reported as false instead of being thrown.
        /// </summary>
        public async Task<bool> SetSelectedLanguage(string language)
        {
            try
            {
                Database.InsertOrReplace(new Configuration
                {
                    Key = "UserSelectedLanguage",
                    Value = language
                });
                Database.Commit();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
        #region Logger

        #endregion
    }

}
