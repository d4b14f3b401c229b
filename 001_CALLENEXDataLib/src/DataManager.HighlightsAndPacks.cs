/*
 * Keeps local copies of server data for highlights, book and journal packs, a user's pack contents
 * and search suggestions as JSON rows in the SQLite ItemHashTable. Each row is keyed by a string
 * id and carries an Updated timestamp and a CacheFrequencyMinutes value. Public Get methods read
 * those rows, and the matching Update methods call Request and write the server result back with
 * InsertOrReplace. RemoveCachedContent empties the whole table and re-primes it. The device id is
 * kept separately in the Configuration table.
 */
namespace CALLENEX.DataLib
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using API;
    using ICSharpCode.SharpZipLib.Zip;
    using Interfaces;
    using Models;
    using Newtonsoft.Json;
    using SQLite.Net;
    using Type = API.Type;

    public partial class DataManager
    {
        #region HighLights


        /// <summary>
        /// Any cached row is returned as is, with no expiry check. Only a missing row goes to
        /// UpdateHighlights, which then fetches the server copy.
        /// </summary>
        public async Task<List<HighlightModel>> GetHighlights(string bookId)
        {
            string key = bookId + "_Highlights";
            if (this.Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var result = this.Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (result == null)
                {
                    return null;
                }
                return JsonConvert.DeserializeObject<List<HighlightModel>>(result.Data);
            }
            else
            {
               return await UpdateHighlights(bookId);
            }
        }
        /// <summary>
        /// The list must not be empty. The key is read from its first element before the try block,
        /// so an empty list throws instead of returning false. No CacheFrequencyMinutes is set
        /// here, so the row gets the property's default.
        /// </summary>
        public async Task<bool> SaveHighlights(List<HighlightModel> allHighlights)
        {
            string key = allHighlights[0].bookId + "_Highlights";
            try
            {
                Database.InsertOrReplace(new ItemHashTable
                {
                    Id = key,
                    Data = JsonConvert.SerializeObject(allHighlights),
                    Updated = DateTime.Now
                });
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Pushes the locally cached highlights to the server first and then reads back the
        /// server's list, so local edits saved by SaveHighlights reach the server before the cache
        /// is overwritten.
        /// </summary>
        public async Task<List<HighlightModel>> UpdateHighlights(string bookId)
        {
            string key = bookId + "_Highlights";
            if (this.Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var result = this.Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (result == null)
                {
                    return null;
                }
                List<HighlightModel> finalResult = JsonConvert.DeserializeObject<List<HighlightModel>>(result.Data);
                // If the push fails, the cached list is returned unchanged and the server is not
                // read.
                if (await Request.PostReaderListData<List<HighlightModel>>(Type.SaveHighlights, finalResult)){
                    var getResult = await Request.PostReader<List<HighlightModel>>(Type.GetHighlights, UserId, bookId);
                    // A failed read after a successful push keeps the local copy, both in the
                    // table and as the return value.
                    if (getResult == null)
                    {
                        return finalResult;
                    }
                    Database.InsertOrReplace(new ItemHashTable
                    {
                        Id = key,
                        Data = JsonConvert.SerializeObject(getResult),
                        Updated = DateTime.Now,
                        CacheFrequencyMinutes = 30
                    });
                    return getResult;
                }
                return finalResult;
            }
            else
            {
                // With no cached highlights there is nothing to push, so the server copy is
                // fetched and cached directly. This also ends the call chain started by
                // GetHighlights on a first visit.
                var getResult = await Request.PostReader<List<HighlightModel>>(Type.GetHighlights, UserId, bookId);
                if (getResult == null)
                {
                    return new List<HighlightModel>();
                }
                Database.InsertOrReplace(new ItemHashTable
                {
                    Id = key,
                    Data = JsonConvert.SerializeObject(getResult),
                    Updated = DateTime.Now,
                    CacheFrequencyMinutes = 30
                });
                return getResult;
            }
        }
        #endregion


        /// <summary>
        /// Matches the product by comparing the string form of its Id with bookId, and returns null
        /// when no download row matches.
        /// </summary>
        public async Task<string> GetBookExtension(string bookId)
        {
            var downloadUrlTable = this.Database.Table<ProductDownloadData>().ToList();
            var downloadUrl = this.Database.Table<ProductDownloadData>().FirstOrDefault(x => x.Id.ToString().Equals(bookId));
            return downloadUrl?.Extension;
        }
        #region BookPack

        public async Task<Bookpack> GetBookpackData()
        {
            string key = "BookPackage";
            if (this.Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var result = this.Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (result == null)
                {
                    return null;
                }
                Bookpack toReturnData = JsonConvert.DeserializeObject<Bookpack>(result.Data);
                // Updated is written with DateTime.Now and compared here against DateTime.Now.
                // With CacheFrequencyMinutes of 30, a stored 10:00 local time expires when local
                // time passes 10:30.
                if (result.Updated.AddMinutes(result.CacheFrequencyMinutes) < DateTime.Now)
                {
                    // The refresh task is not awaited, so this call still returns the expired
                    // copy. The new data only shows up on a later call, after the task has written
                    // the row.
                    var mytask = UpdateBookPackProducts();
                }

                return toReturnData;
            }
            else
            {
                return await UpdateBookPackProducts();
            }
        }

        /// <summary>
        /// Returns null without touching the cache when the request yields nothing, so an existing
        /// row is kept. Every item in each pack row is marked InPackage "1" before the pack is
        /// stored, so callers can tell pack items apart. Rows whose items are null are skipped.
        /// </summary>
        private async Task<Bookpack> UpdateBookPackProducts()
        {
            string key = "BookPackage";
            Bookpack dataToPost = await Request.Get<Bookpack>(Type.GetBookPackData, (List<string>)null);
            if (dataToPost == null) { return null; }
            foreach (PackRow packRow in dataToPost.package_data_json.pack_rows)
            {
                if (packRow.items != null)
                {
                    foreach (ProductBook productBook in packRow.items)
                    {
                        productBook.InPackage = "1";
                    }
                }
            }
            Database.InsertOrReplace(new ItemHashTable
            {
                Id = key,
                Data = JsonConvert.SerializeObject(dataToPost),
                Updated = DateTime.Now,
                CacheFrequencyMinutes = 30
            });
            Database.Commit();
            
            return dataToPost;
        }

        /// <summary>
        /// Only the first group of the response is returned. An empty list makes the indexing
        /// throw, so the request must return at least one group.
        /// </summary>
        public async Task<GroupItem> GetGroupsOfMasterGroupInBookPack(int groupId)
        {
            var t = await Request.GetData<List<GroupItem>>(Type.GetGroupProductsBookPack, groupId.ToString());
            GroupItem a = t[0];
            return a;
        }

        /// <summary>
        /// The cached row is read only when there is no network. While online, every call goes to
        /// the server through UpdatePackageContentOfUser.
        /// </summary>
        public async Task<List<ProductBook>> GetPackageContentOfUser(string packId)
        {
            string key = packId + "_PackProducts";
            if (!NetworkHelper.IsNetworkAvailable())
            {
                if (this.Database.Table<ItemHashTable>().Any(x => x.Id == key))
                {
                    var result = this.Database.Table<ItemHashTable>().First(x => x.Id == key);
                    if (result == null)
                    {
                        return null;
                    }
                    var t = JsonConvert.DeserializeObject<ProductBookHolder>(result.Data);
                    return t.Products;

                }
                // Offline with nothing cached gives an empty list, not null.
                return new List<ProductBook>();
            }
            else
            {
                return await UpdatePackageContentOfUser(packId);
            }


        }

        /// <summary>
        /// The server is asked before the cache is looked at, so the request is made on every call.
        /// </summary>
        public async Task<List<ProductBook>> UpdatePackageContentOfUser(string packId)
        {
            string key = packId + "_PackProducts";
            var dataToPost = await Request.Get<ProductBookHolder>(Type.GetPackProductsOfUser, UserId, packId);
            if (this.Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var result = this.Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (result == null)
                {
                    return null;
                }
                if (dataToPost != null)
                {
                    Database.InsertOrReplace(new ItemHashTable
                    {
                        Id = key,
                        Data = Newtonsoft.Json.JsonConvert.SerializeObject(dataToPost),
                        Updated = DateTime.Now,
                        CacheFrequencyMinutes = 30
                    });
                    return dataToPost.Products;
                }
                // When a row exists but the request returned null, an empty list is returned, not
                // the older cached products.
                return new List<ProductBook>();
            }
            else
            {
                if (dataToPost == null)
                {
                    return new List<ProductBook>();
                }
                // A plain Insert is enough here because the Any check above found no row with this
                // key.
                Database.Insert(new ItemHashTable
                {
                    Id = key,
                    Data = Newtonsoft.Json.JsonConvert.SerializeObject(dataToPost),
                    Updated = DateTime.Now,
                    CacheFrequencyMinutes = 30
                });
                return dataToPost.Products;
            }
        }
        #endregion



        #region My Products

        public async Task<ResponseModel> RemoveProduct(string productId)
        {
            return await Request.Get<ResponseModel>(Type.RemoveProductFromMyBooks, this.UserId, productId);
        }


        #endregion



        #region SearchSuggestions

        /// <summary>
        /// Refreshes the shared "Suggestions" row when it is missing or at least 30 minutes old.
        /// This check uses a fixed 30 and ignores the stored CacheFrequencyMinutes. For example, a
        /// row updated at 10:00 is kept at 10:29 and refetched at 10:30.
        /// </summary>
        public async Task GetAllSuggestionsData()
        {
            if (!this.Database.Table<ItemHashTable>().Any(x => x.Id == "Suggestions")
               || (this.Database.Table<ItemHashTable>().Any(x => x.Id == "Suggestions") && (DateTime.Now.Subtract(this.Database.Table<ItemHashTable>().First(x => x.Id == "Suggestions").Updated).TotalMinutes >= 30)))
            {
                var suggestionsResponse = await Request.GetData<SuggestionsResponse>(Type.GetSuggestions, "test");
                if (suggestionsResponse == null) return;
                // Only the first element of Result is stored, and GetSuggestionForSearch reads it
                // back as a Suggestion. If Result is null or empty, the serialized value is the
                // JSON text "null".
                Database.InsertOrReplace(new ItemHashTable
                {
                    Id = "Suggestions",
                    Data = JsonConvert.SerializeObject(suggestionsResponse?.Result?.FirstOrDefault()),
                    Updated = DateTime.Now,
                    CacheFrequencyMinutes = 30
                });
            }
           
            
        }




        /// <summary>
        /// Reads the cache only and never calls the server, so it returns an empty list until
        /// GetAllSuggestionsData or GetSearchSuggestions has written the row.
        /// </summary>
        public List<string> GetSuggestionForSearch()
        {
            if (this.Database.Table<ItemHashTable>().Any(x => x.Id == "Suggestions"))
            {
                var suggestions = JsonConvert.DeserializeObject<Suggestion>(this.Database.Table<ItemHashTable>().First(x => x.Id == "Suggestions").Data);
                // A stored JSON "null" deserializes to null and gives an empty list. A Suggestion
                // whose suggestions property is null is still returned as null.
                if (suggestions == null)
                {
                    return new List<string>();
                }
                return suggestions?.suggestions;
            }
            else
            {
                return new List<string>();
            }
        }


        /// <summary>
        /// Shares the "Suggestions" row and the 30-minute rule with GetAllSuggestionsData, so a
        /// refresh by either method resets the window for both. A fresh row makes this return null
        /// rather than the cached data. The response is not null-checked before it is stored.
        /// </summary>
        public async Task<SearchSuggestion> GetSearchSuggestions()
        {
            if (!this.Database.Table<ItemHashTable>().Any(x => x.Id == "Suggestions")
                || (this.Database.Table<ItemHashTable>().Any(x => x.Id == "Suggestions") && (DateTime.Now.Subtract(this.Database.Table<ItemHashTable>().First(x => x.Id == "Suggestions").Updated).TotalMinutes >= 30)))
            {
                var suggestions = await Request.GetData<SearchSuggestion>(Type.GetSuggestions, "test");
                Database.InsertOrReplace(new ItemHashTable
                {
                    Id = "Suggestions",
                    Data = Newtonsoft.Json.JsonConvert.SerializeObject(suggestions?.Result?.FirstOrDefault()),
                    Updated = DateTime.Now,
                    CacheFrequencyMinutes = 30
                });
                return suggestions;
            }
            return null;

        }
        #endregion

        #region JournalPack

        public async Task<Bookpack> GetNewJournalPackData()
        {
            string key = "JournalPackage";
            if (this.Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var result = this.Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (result == null)
                {
                    return null;
                }
                Bookpack toReturnData = JsonConvert.DeserializeObject<Bookpack>(result.Data);
                // Same expiry rule as the book pack: Updated holds local time and the comparison
                // uses local time, and the refresh is started without awaiting it.
                if (result.Updated.AddMinutes(result.CacheFrequencyMinutes) < DateTime.Now)
                {
                    var mytask = UpdateNewJournalPackProducts();
                }

                return toReturnData;
            }
            else
            {
                return await UpdateNewJournalPackProducts();
            }
        }

        /// <summary>
        /// As with the book pack, a null response leaves any cached row alone. Items are marked
        /// InPackage "1" one level deeper here, under each genre title row. When a title row has
        /// subrows, only the subrows' items are marked, and subrows with null items are skipped.
        /// The title row's own items are marked only when it has no subrows.
        /// </summary>
        private async Task<Bookpack> UpdateNewJournalPackProducts()
        {
            string key = "JournalPackage";
            Bookpack dataToPost = await Request.Get<Bookpack>(Type.GetJournalPack, (List<string>)null);
            if (dataToPost == null) { return null; }
            foreach (PackRow packRow in dataToPost.package_data_json.pack_rows)
            {
                foreach(GenreTitleRow genreTitleRow in packRow.genre_title_row)
                {
                    if (genreTitleRow.geners_subrows != null)
                    {
                        foreach (GenersSubrow genersSubrow in genreTitleRow.geners_subrows)
                        {
                            if (genersSubrow.items != null)
                            {
                                foreach (ProductBook productBook in genersSubrow.items)
                                {
                                    productBook.InPackage = "1";
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ProductBook productBook in genreTitleRow.items)
                        {
                            productBook.InPackage = "1";
                        }
                    }
                }
            }
            Database.InsertOrReplace(new ItemHashTable
            {
                Id = key,
                Data = JsonConvert.SerializeObject(dataToPost),
                Updated = DateTime.Now,
                CacheFrequencyMinutes = 30
            });
            Database.Commit();

            return dataToPost;
        }
        #endregion

        /// <summary>
        /// Dropping and recreating ItemHashTable removes every cached entry at once: highlights,
        /// packs, pack contents and suggestions. Highlights saved locally but not yet pushed by
        /// UpdateHighlights are lost with it.
        /// </summary>
        public async Task RemoveCachedContent()
        {
            Database.DropTable<ItemHashTable>();
            Database.CreateTable<ItemHashTable>();

            await SyncEssentials();
            // With the table empty, the suggestions row is always refetched here, after
            // SyncEssentials has finished.
            await GetAllSuggestionsData();




        }

        #region Device Id

        /// <summary>
        /// Only the Configuration row under "device_Id" is written. The deviceId field returned by
        /// GetDeviceId is not changed here.
        /// </summary>
        public void UpdateDeviceId(string deviceId)
        {
           

            Database.InsertOrReplace(new Configuration
            {
                Key = "device_Id",
                Value = deviceId
            });
        }
        /// <summary>
        /// Returns the in-memory field and does not read the Configuration row.
        /// </summary>
        public string GetDeviceId()
        {
            return this.deviceId;
        }


        #endregion

    }
}
