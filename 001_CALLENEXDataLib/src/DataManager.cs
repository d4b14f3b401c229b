/*
 * Serves the app's promotions, banners, subscription packs, owned products and login state by
 * keeping copies in a local SQLite database and refreshing them from the remote API through
 * Request. Most cached payloads are JSON strings in ItemHashTable rows keyed by a fixed string,
 * each stamped with Updated and a CacheFrequencyMinutes lifetime. Get methods return the stored
 * copy at once and, if it has expired, start a refresh without awaiting it; when no row exists
 * they await the refresh instead. Banners and MyProduct rows live in their own tables and are
 * replaced as a whole on refresh, while login calls write user details and the token to
 * Configuration rows and load Cookie from the stored token.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Interfaces;
using CALLENEX.DataLib.Models;
using Newtonsoft.Json;
using SQLite.Net;
using CALLENEX.DataLib.API;

namespace CALLENEX.DataLib
{
	public partial class DataManager
	{
	    #region Promotional Data 

        /// <summary>
        /// Returns cached data even when stale: with Updated at 10:00 and a 30 minute lifetime, a
        /// call at 10:31 finds 10:30 &lt; 10:31, starts UpdateLatestUploadedProducts unawaited and
        /// still returns the 10:00 copy, so new data only appears on a later call.
        /// </summary>
        public async Task<Promotions> GetLatestUploadedProducts()
        {
            var key = "Latest-Products";
            // Whether a row exists decides between returning the cache and awaiting a network
            // load.
            if (Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var data = Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (data == null) return null;
                var result = JsonConvert.DeserializeObject<Promotions>(data.Data);
                // The stored time comes from DateTime.Now and is compared with DateTime.Now.
                if (data.Updated.AddMinutes(data.CacheFrequencyMinutes) < DateTime.Now)
                    UpdateLatestUploadedProducts();
                return result;
            }
            return await UpdateLatestUploadedProducts();
        }

        /// <summary>
        /// A null API result returns an empty Promotions and leaves the stored row as it was;
        /// otherwise InsertOrReplace overwrites the row under the same key with a fresh 30 minute
        /// lifetime.
        /// </summary>
        private async Task<Promotions> UpdateLatestUploadedProducts()
        {
            var key = "Latest-Products";
            var p = await Request.Get<Promotions>(API.Type.GetLatestUploadedProducts);
            if (p == null) return new Promotions();
            Database.InsertOrReplace(new ItemHashTable
            {
                Id = key,
                Data = JsonConvert.SerializeObject(p),
                Updated = DateTime.Now,
                CacheFrequencyMinutes = 30
            });
            return p;
        }

        /// <summary>
        /// Same cache flow as GetLatestUploadedProducts, stored under the "TopSelling-Products"
        /// key.
        /// </summary>
        public async Task<Promotions> GetTopSellingProducts()
        {
            var key = "TopSelling-Products";
            if (Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var data = Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (data == null) return null;
                var result = JsonConvert.DeserializeObject<Promotions>(data.Data);
                if (data.Updated.AddMinutes(data.CacheFrequencyMinutes) < DateTime.Now)
                    UpdateTopSellingProducts();
                return result;
            }
            return await UpdateTopSellingProducts();
        }

        private async Task<Promotions> UpdateTopSellingProducts()
        {
            var key = "TopSelling-Products";
            var p = await Request.Get<Promotions>(API.Type.GetTopSellingProducts);
            if (p == null) return new Promotions();
            Database.InsertOrReplace(new ItemHashTable
            {
                Id = key,
                Data = JsonConvert.SerializeObject(p),
                Updated = DateTime.Now,
                CacheFrequencyMinutes = 30
            });
            return p;
        }

        /// <summary>
        /// Cached promotions are filtered by end date before return, and any failure in that path
        /// yields an empty list instead of an exception.
        /// </summary>
        public async Task<List<Promotions>> GetPromotionalData()
		{
			const string key = "Promotion-Data";
		    if (Database.Table<ItemHashTable>().Any(x => x.Id == key))
		    {
		        var data = Database.Table<ItemHashTable>().First(x => x.Id == key);
		        // A row with null Data gives an empty list without contacting the API.
		        if (data?.Data == null) return new List<Promotions>();
		        try
		        {
		            var result = JsonConvert.DeserializeObject<List<Promotions>>(data.Data);
		            if (data.Updated.AddMinutes(data.CacheFrequencyMinutes) < DateTime.Now)
		                UpdatePromotionalData();
		            // Expired entries are gathered first and removed in a second loop, because
		            // removing from result inside the foreach over it would throw
		            // InvalidOperationException.
		            var filteredListForDateComparision = new List<Promotions>();
		            foreach (var promotion in result)
		            {
		                // DateTime.Parse uses the current culture; a null or unparseable ToDate
		                // throws, which drops the whole list through the catch below.
		                var dt = DateTime.Parse(promotion?.ToDate);
                        // Comparing against DateTime.Now.Date (midnight today) removes promotions
                        // that ended on an earlier day and keeps one whose ToDate falls on today.
                        if (dt < DateTime.Now.Date)
                            filteredListForDateComparision.Add(promotion);
		            }
                    
		            if (filteredListForDateComparision.Count > 0)
		            {
		                foreach (var removeItems in filteredListForDateComparision)
		                {
		                    result.Remove(removeItems);
		                }
		            }

		            return result;
		        }
		        catch (Exception ex)
		        {
		            CrashMessage?.Invoke(ex.Message);
		            return new List<Promotions>();
		        }
		    }

		    // On a cache miss the downloaded list is returned as received; the end-date filter
		    // runs only on the cached path.
		    return await UpdatePromotionalData();
		}

		/// <summary>
		/// Any existing row under the key is deleted before Insert, so the new entry takes its
		/// place rather than sitting beside it.
		/// </summary>
		private async Task<List<Promotions>> UpdatePromotionalData()
		{
			const string key = "Promotion-Data";
			var result = await Request.Get<List<Promotions>>(API.Type.GetAllPromotionData);
			JsonConvert.SerializeObject(result);
			if (result == null) return new List<Promotions>(); 

		    if (result != null)
		    {
		        var deadEntry = Database.Table<ItemHashTable>().FirstOrDefault(x => x.Id == key);
		        if (deadEntry != null)
		            Database.Delete(deadEntry);
		        Database.Insert(new ItemHashTable
		        {
		            Id = key,
		            Data = JsonConvert.SerializeObject(result),
		            Updated = DateTime.Now,
		            CacheFrequencyMinutes = 30
                });
		    }

		    return result;
		}

	    #endregion

        #region Technology Data

        /// <summary>
        /// Banners carry no lifetime: whenever the table has rows they are returned and a refresh
        /// is started unawaited, and only an empty table makes the caller wait for the download.
        /// </summary>
        public async Task<List<Banners>> GetBannerData(string deviceType)
        {
            var bannerContent = Database.Table<Banners>().ToList();
            if (bannerContent.Any())
            {
                UpdateBannerContent(deviceType);
                return bannerContent;
            }
            else
            {
                return await UpdateBannerContent(deviceType);
            }
        }

        /// <summary>
        /// Returns null when the network is reported down or the API gives null, leaving stored
        /// banners untouched; if NetworkHelper is null, null == false is false and the check is
        /// skipped.
        /// </summary>
        public async Task<List<Banners>> UpdateBannerContent(string deviceType)
        {
            if (NetworkHelper?.IsNetworkAvailable() == false)
            {
                return null;
            }
            var result = await Request.Get<List<Banners>>(API.Type.GetBannerData);
            if (result == null)
            {
                return null;
            }

            // String Equals is exact and case-sensitive, and a banner whose Device is null throws
            // here.
            var resultDevice = result.Where(x => x.Device.Equals(deviceType)).ToList();
            if (resultDevice != null)
            {
                // Ids are reassigned from list position, so three matching banners get Ids 1, 2
                // and 3 regardless of what the API sent.
                foreach (var banner in resultDevice)
                {
                    var index = resultDevice.IndexOf(banner) + 1;
                    banner.Id = index;
                }
                // The table is cleared and refilled, so an empty filtered list leaves no stored
                // banners.
                Database.DeleteAll<Banners>();
                Database.InsertAll(resultDevice);
            }
            return resultDevice;
        }


        /// <summary>
        /// Passes straight through to the API with no caching.
        /// </summary>
        public async Task<List<ProductBook>> GetPromotionSpecificProducts(string promotionId)
        {
            return await Request.GetData<List<ProductBook>>(API.Type.GetPromotionSpecificData, promotionId);
        }

        #endregion

        #region Subscription Data

        /// <summary>
        /// Follows the same stale-while-refresh pattern as the promotion getters, passing the phone
        /// number to the refresh call.
        /// </summary>
        public async Task<MagazinePackageHolder> GetMagazinePackData()
        {
            var updatedPhonenumber = "";
            if (MobileNumber == null)
            {
                // With no MobileNumber the string "0" is sent in its place.
                updatedPhonenumber = 0.ToString();
            }
            else
            {
                updatedPhonenumber = MobileNumber.ToString();
            }

            var key = "MagazinePackage";

            if (Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var data = Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (data == null) return null;
                var result = JsonConvert.DeserializeObject<MagazinePackageHolder>(data.Data);

                // The refresh through GetMagazinePackage is not awaited; only a cache miss waits
                // for it.
                if (data.Updated.AddMinutes(data.CacheFrequencyMinutes) < DateTime.Now)
                    GetMagazinePackage(updatedPhonenumber);
                return result;
            }
            else
            {
                return await GetMagazinePackage(updatedPhonenumber);
            }
        }

        /// <summary>
        /// Same pattern as GetMagazinePackData under the "JournalPackageHolder" key ("JournalPackage"
        /// holds the Bookpack of GetNewJournalPackData).
        /// </summary>
        public async Task<MagazinePackageHolder> GetJournalPackData()
        {
            var updatedPhonenumber = "";
            if (MobileNumber == null)
            {
                updatedPhonenumber = 0.ToString();
            }
            else
            {
                updatedPhonenumber = MobileNumber.ToString();
            }

            var key = "JournalPackageHolder";

            if (Database.Table<ItemHashTable>().Any(x => x.Id == key))
            {
                var data = Database.Table<ItemHashTable>().First(x => x.Id == key);
                if (data == null) return null;
                var result = JsonConvert.DeserializeObject<MagazinePackageHolder>(data.Data);

                // The stale refresh here goes through GetMagazinePackageData, not
                // GetMagazinePackage.
                if (data.Updated.AddMinutes(data.CacheFrequencyMinutes) < DateTime.Now)
                    GetMagazinePackageData(updatedPhonenumber);
                return result;
            }
            else
            {
                return await GetMagazinePackageData(updatedPhonenumber);
            }
        }

        /// <summary>
        /// Passes straight through to the API with no caching.
        /// </summary>
        public async Task<List<PDPSliders>> GetBackNumbers(string Id)
        {
            return await Request.GetData<List<PDPSliders>>(API.Type.GetBackNumbers, Id);
        }

        #endregion

        #region Helper Data

        /// <summary>
        /// Language must match "English" or "Burmese" exactly and case-sensitively; any other value
        /// returns an empty MasterData without a request, a null language throws, and results are
        /// never cached.
        /// </summary>
        public async Task<MasterData> GetMasterData(string language)
        {
            var masters = new MasterData();

            if (language.Equals("English"))
            {
                masters = await Request.Get<MasterData>(API.Type.GetMasterDataEn);
                return masters;
            }
            if (language.Equals("Burmese"))
            {
                masters = await Request.Get<MasterData>(API.Type.GetMasterDataMy);
                return masters;
            }

            return masters;
        }

        /// <summary>
        /// StaticProperties.LoadFromAPI forces one network load: when set it is cleared and the API
        /// is awaited; otherwise the stored rows, possibly an empty list, are returned while a
        /// refresh runs unawaited.
        /// </summary>
        public async Task<List<MyProduct>> GetMyBooks()
        {
            if (!StaticProperties.LoadFromAPI)
            {
                var data = Database.Table<MyProduct>().ToList();

                if (data != null)
                {
                    UpdateMyProducts();
                    return data;
                }
                else
                {
                    return await UpdateMyProducts();
                }

            }
            else
            {
                StaticProperties.LoadFromAPI = false;
                return await UpdateMyProducts();
            }
        }

        /// <summary>
        /// Same flow as GetMyBooks, including clearing LoadFromAPI.
        /// </summary>
        public async Task<List<MyProduct>> GetMyBooksFromCache()
        {
            if (!StaticProperties.LoadFromAPI)
            {
                var data = Database.Table<MyProduct>().ToList();

                if (data != null)
                {
                    UpdateMyProducts();
                    return data;
                }
                else
                {
                    return await UpdateMyProducts();
                }

            }
            else
            {
                StaticProperties.LoadFromAPI = false;
                return await UpdateMyProducts();
            }
        }

        /// <summary>
        /// With the network down it raises OnNetworkFailure and returns an empty list without
        /// touching stored rows; with a null response it reports "No data received" through
        /// FailureMessage and likewise keeps them.
        /// </summary>
        public async Task<List<MyProduct>> UpdateMyProducts()
        {
            if (NetworkHelper?.IsNetworkAvailable() == false)
            {
                OnNetworkFailure?.Invoke();
                return new List<MyProduct>();
            }
            var myBooks = await Request.GetMyData<List<MyProduct>>(API.Type.GetMyBooks, UserId);
            

            if (myBooks == null)
            {
                FailureMessage?.Invoke("No data received");
                return new List<MyProduct>();
            }

            // Stored products are removed before the new ones are mapped and inserted.
            Database.DeleteAll<MyProduct>();

            // Select is lazy, so this mapping and int.Parse run when InsertOrIgnoreAll enumerates
            // it; productID is parsed from Product_Pack_ID, so "42" becomes 42 and a non-numeric
            // id throws FormatException there.
            var Myresult = myBooks.Select(result => new MyProduct
            { 
                productID = int.Parse(result.Product_Pack_ID),

                Product_Pack_ID = result != null ? result.Product_Pack_ID : null,
                Product_Pack_Title = result?.Product_Pack_Title,
                Purchasetype = result?.Purchasetype,
                Product_Pack_Category = result.Product_Pack_Category,
                Thumbnail = result?.Thumbnail,
                Author = result?.Author,
                StartDate = result?.StartDate,
                LastRead = result?.LastRead,
                EndDate = result?.EndDate,
                Product_Availability = result?.Product_Availability,
                Content_Access = result.Content_Access,
                PaymentStatus = result.PaymentStatus,
                Subscribe_Status = result?.Subscribe_Status,
                Message = result?.Message,
                ponid = result?.ponid,
                price = result?.price,
                sub_frequency = result?.sub_frequency,
                Downloadurl = result?.Downloadurl,
                Extension = result?.Extension
            });


            // A row that conflicts with one already inserted is skipped rather than replacing it,
            // so on a clash the first copy stays.
            Database.InsertOrIgnoreAll(Myresult);

            Database.Commit();

            // The table is read back, so the caller gets the stored rows rather than the mapped
            // objects.
            return Database.Table<MyProduct>().ToList();
        }

        #endregion

        #region Login Data

        /// <summary>
        /// Both overloads hit the same endpoint; the two-argument form sends a null security key.
        /// </summary>
        public async Task<ResponseModel> NoHECallForOTP(string mobile, string deviceId, string securityKey)
        {
            return await Request.GetSignUpDataWithWholeUrl<ResponseModel>(API.Type.GetOTPForNoHE, mobile, deviceId, securityKey);
        }

        public async Task<ResponseModel> NoHECallForOTP(string mobile, string deviceId)
        {
            return await Request.GetSignUpDataWithWholeUrl<ResponseModel>(API.Type.GetOTPForNoHE, mobile, deviceId, null);
        }


        public async Task<ResponseModel> LoginCall(string mobile, string deviceId)
        {
            return await Request.GetSignUpDataWithWholeUrl<ResponseModel>(API.Type.LoginCall, mobile, deviceId, null);
        }

        /// <summary>
        /// When the first result entry has error == 1, the user id, name, mobile number and token
        /// are saved as Configuration rows, each replacing any earlier value under its key.
        /// </summary>
        public async Task<ResponseModel> LoginOTPCall(string mobile, string otp, string deviceId, string notificationRegistrationId, int deviceType = 3)
        {
            var result = await Request.GetOTPDataWithWholeUrl<ResponseModel>(API.Type.AuthenticateOTPForNoHE, mobile, otp, deviceId, deviceType, notificationRegistrationId);

            var response = result?.Result?.FirstOrDefault();
            // A null result, an empty Result list or any other error value leaves the stored login
            // untouched, and the response is returned as is.
            if (response?.error == 1)
            {
                Database.InsertOrReplace(new Configuration
                {
                    Key = "user_id",
                    Value = response.user_id
                });

                Database.InsertOrReplace(new Configuration
                {
                    Key = "user_name",
                    Value = response.user_name
                });

                Database.InsertOrReplace(new Configuration
                {
                    Key = "Mobile",
                    Value = response.mobile_number
                });

                Database.InsertOrReplace(new Configuration
                {
                    Key = "Token",
                    Value = response.token
                });
                // Cookie is read back from the stored "Token" row just written, so it matches what
                // later sessions load from the database.
                Cookie = Database.Table<Configuration>()
                    .FirstOrDefault(x => x.Key == "Token")
                    .Value;
            }

            return result;
        }

        /// <summary>
        /// Saves the same four Configuration values as LoginOTPCall under the same error == 1
        /// condition, but logs in through GetHEUserLogin without an OTP.
        /// </summary>
        public async Task<ResponseModel> HELoginCall(string mobile, string deviceId, string notificationRegistrationId, int deviceType = 3)
        {
            var result = await Request.GetHEUserLogin<ResponseModel>(API.Type.LoginHE, mobile, deviceId, deviceType, notificationRegistrationId);

            var response = result?.Result?.FirstOrDefault();
            if (response?.error == 1)
            {
                Database.InsertOrReplace(new Configuration
                {
                    Key = "user_id",
                    Value = response.user_id
                });

                Database.InsertOrReplace(new Configuration
                {
                    Key = "user_name",
                    Value = response.user_name
                });

                Database.InsertOrReplace(new Configuration
                {
                    Key = "Mobile",
                    Value = response.mobile_number
                });

                Database.InsertOrReplace(new Configuration
                {
                    Key = "Token",
                    Value = response.token
                });

                Cookie = Database.Table<Configuration>()
                    .FirstOrDefault(x => x.Key == "Token")
                    .Value;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Keeps one entry per book: book 7 at page 12 stores key "page-nav-7" with value "12", and
        /// a later call for book 7 replaces it.
        /// </summary>
        public void SetLastViewedPage(int bookId, int pageNo)
        {
            Database.InsertOrReplace(new Configuration
            {
                Key = $"page-nav-{bookId}",
                Value = pageNo.ToString()
            });
        }
    }

	
}
