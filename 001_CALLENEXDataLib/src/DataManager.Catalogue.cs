/*
 * Fetches catalogue data from the remote API through Request, or serves it from the local SQLite
 * Database. FetchAppUpdateData reduces the latest-version response to a mandatory flag and a
 * version number. FetchOnlineProducts posts the product filter with paging values. GetData and
 * GetPromotionDialogueProducts return cached rows at once when their table has any, starting
 * UpdateJournalData or GetPromotionDialogueData without awaiting it, and await that call only when
 * the table is empty.
 */
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using CALLENEX.DataLib.API;
using SQLite.Net;
using CALLENEX.DataLib.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CALLENEX.DataLib
{
    public partial class DataManager
    {
        #region GetData

        /// <summary>
        /// Fetch AppUpdate Meta data
        /// </summary>
        public async Task<KeyValuePair<bool, int>> FetchAppUpdateData()
        {
            var objResult = await Request.Get<AppUpdateResponse>(API.Type.LatestAppVersion, null);

            // The null-conditional chain yields null when the response, its Result or its first
            // entry is missing.
            var appVersion = objResult?.Result?.FirstOrDefault()?.DeviceVersion;

            // DeviceVersion must be integer text for int.Parse; for example IsMandatory "1" with
            // DeviceVersion "42" gives (true, 42).
            if (!string.IsNullOrWhiteSpace(appVersion))
                return new KeyValuePair<bool, int>(objResult.Result.FirstOrDefault()?.IsMandatory == "1", int.Parse(objResult.Result.FirstOrDefault()?.DeviceVersion));

            // (false, -1) signals that no version was received.
            return new KeyValuePair<bool, int>(false, -1);
        }
        #endregion

        #region Books
        /// <summary>
        /// Fetch Online Products
        /// </summary>
        public async Task<List<ProductBookHolder>> FetchOnlineProducts(int offset, int LazyLoadLimit, string sortOrder, PostProducts objProduct)
        {
            List<ProductBookHolder> lstCategoryBook = new List<ProductBookHolder>();
            // Sent in this order: offset 20, limit 10 and sortOrder "asc" give ["20", "10",
            // "asc"].
            List<string> querystring = new List<string> { offset.ToString(), LazyLoadLimit.ToString(), sortOrder };
            try
            {
                // Every branch posts the same request, so the checks only decide whether any
                // request is made; categories matching none of the listed spellings leave the list
                // empty.
                if (objProduct.Categories == null)
                {
                    lstCategoryBook = await Request.Post<List<ProductBookHolder>>(API.Type.GetAllProducts, objProduct, querystring);
                }
                else if (objProduct.Categories.Contains("books") || objProduct.Categories.Contains("Books") || objProduct.Categories.Contains("BOOKS"))
                {
                    lstCategoryBook = await Request.Post<List<ProductBookHolder>>(API.Type.GetAllProducts, objProduct, querystring);
                }
                else if (objProduct.Categories.Contains("magazines") || objProduct.Categories.Contains("Magazines") || objProduct.Categories.Contains("MAGAZINES"))
                {
                    lstCategoryBook = await Request.Post<List<ProductBookHolder>>(API.Type.GetAllProducts, objProduct, querystring);
                }
                else if (objProduct.Categories.Contains("journals") || objProduct.Categories.Contains("Journals") || objProduct.Categories.Contains("JOURNALS"))
                {
                    lstCategoryBook = await Request.Post<List<ProductBookHolder>>(API.Type.GetAllProducts, objProduct, querystring);
                }

                // A null response is returned as an empty list.
                if (lstCategoryBook == null)
                    return new List<ProductBookHolder>();
            }
            catch (NullReferenceException)
            {
                // A null objProduct lands here and returns the still-empty list without calling
                // CrashMessage.
                return lstCategoryBook;
            }
            catch (Exception ex)
            {
                // Other failures are reported to any CrashMessage subscriber, then the current
                // list is returned.
                CrashMessage?.Invoke(ex.Message);
            }

            return lstCategoryBook;
        }
        #endregion

        public async Task<List<ProductBook>> GetData(string PackageId)
        {
            var lstJournals = Database.Table<ProductBook>().Where(x => x.Category == "119")
                .ToList();

            if (lstJournals.Any())
            {
                // Not awaited, so the caller gets the cached rows while the update continues.
                UpdateJournalData(PackageId);

                return lstJournals;
            }

            return await UpdateJournalData(PackageId);
        }

        #region Promotion Books
        /// <summary>
        /// This method is used to addupdate the promitional books from API to local database
        /// </summary>
        public async Task<List<PromotionDialogueProducts>> GetPromotionDialogueProducts()
        {
            if (Database.Table<PromotionDialogueProducts>().Any())
            {
               GetPromotionDialogueData();

                // Reads rows already stored and keeps only unshown promotion items, so rows the
                // running refresh has not yet written are not included.
                return Database.Table<PromotionDialogueProducts>().Where(x => x.isAlreadyShown == false && x.Status == (int)BookStatusType.Promotion).ToList(); 
            }

            return await GetPromotionDialogueData();
           
        }


        #endregion Promotion Books

    }
}
