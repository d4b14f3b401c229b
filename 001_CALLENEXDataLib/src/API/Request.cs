/*
 * Wraps HTTP calls to the app's backend. Each method builds a URL from a Config template chosen by
 * the Type enum, fills positional "{n}" placeholders, sends a GET or POST with a fixed user-agent
 * and sometimes the DataManager.Cookie as a security token, and deserializes the JSON body into T
 * with Json.NET. Failures become default(T), false or null instead of exceptions, and many paths
 * also raise the static OnNetworkFailure event. A 401 throws UnauthorizedAccessException inside
 * the try, so methods that catch any Exception swallow it, while methods with a filtered catch let
 * it reach the caller. Each call creates a fresh HttpClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using CALLENEX.DataLib.Interfaces;
using Newtonsoft.Json;


namespace CALLENEX.DataLib.API
{
	/// <summary>
	/// Keys that Config maps to endpoint URL templates. Members have no explicit values, so
	/// inserting one in the middle renumbers every later member wherever these are stored or sent
	/// as numbers.
	/// </summary>
	public enum Type
	{
		GetAllBooks,
		GetWishlist,
		RemoveBook,
		GetMyBooks,
		PreviewBook,
		PostToWishlist,
		GetBookmarks,
		GetHiglights,
		GetFreeBooks,
		About,
		Tutorial,
		Terms,
		Privacy,
		GetAllPromotionData,
		GetBannerData,
		GetPromotionSpecificData,
		GetAllProducts,
		GetMagazinePack,
		GetJournalPack,
		GetBackNumbers,
		GetFreeProducts,
		GetMasterDataEn,
		GetMasterDataMy,
		SignUp,
		SignUpOTPCall,
		LoginOTPCall,
		LoginCall,
		DownloadUrl,
		BuyFreeProduct,
		Logout,
		EditProfile,
		Wishlist,
		GetProductDetail,
		AddBookmark,
		RemoveBookmark,
		Notifications,
		LogEvent,
		LatestAppVersion,
		UnsubscribePack,
		OTPCallForPayment,
		VerifyPaymentOTP,
		ResendPaymentOTP,
        GetProductRank,
        GetTopSellingProducts,
        GetLatestUploadedProducts,
        GetReadAccess,
        GetMSISDN,
        LoginHE,
        GetOTPForNoHE,
        AuthenticateOTPForNoHE,
        GetProductsOfGroup,
        GetHighlights,
        SaveHighlights,
        GetAllGroupsForPromotion,
        GetBookPackData,
        GetGroupProductsBookPack,
		GetPackProductsOfUser,
		RemoveProductFromMyBooks,
        GetSuggestions,
		PromotionDialogue
	}

    public static class Request
	{
        /// <summary>
        /// Raised with no arguments when a request fails. Each caller copies it to a local before
        /// the null check, so a handler removed between the check and the call cannot cause a null
        /// dereference.
        /// </summary>
        public static event DataManager.EmptyEventHandler OnNetworkFailure;

        /// <summary>
        /// Parameter i replaces "{i}" in the template: for example, ".../{0}/{1}" with ["5", "abc"]
        /// becomes ".../5/abc". A non-success status other than 401 returns default(T) with no
        /// event.
        /// </summary>
        public static async Task<T> Get<T>(Type type, List<string> parameters = null)
		{
			// Only UnsubscribePack is resolved against the eCom base URL; every other type uses
			// the standard one.
			var url = type == Type.UnsubscribePack ? Config.GeteComFullURL(type) : Config.GetFullURL(type);

			// Replace any parameters that are passed in
			if (parameters != null)
			{
				// Replace substitutes every occurrence of a placeholder, and values go in as
				// given. A placeholder whose index is at or beyond Count stays in the URL
				// literally.
				for (int i = 0; i < parameters.Count; i++)
					url = url.Replace("{" + i + "}", parameters[i]);
			}

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var response = await client.GetAsync(url);
					var statusCode = response.StatusCode;
					if (statusCode == HttpStatusCode.Unauthorized)
					{
						// Thrown inside the try, so the catch below turns it into an
						// OnNetworkFailure event and a default(T) result; callers never see this
						// exception.
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
			// Reached after a non-success status or any caught exception, including a JSON
			// deserialization error.
			return default(T);
		}

		/// <summary>
		/// Returns the response body as a stream for the caller to read and dispose. GetStreamAsync
		/// throws HttpRequestException on a non-success status, so that case raises the event and
		/// returns null; exceptions of other types propagate.
		/// </summary>
		public static async Task<Stream> Download(string url)
		{
			try
			{
				var client = new HttpClient();
                client.DefaultRequestHeaders.Accept.Clear();
                client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
                var response = await client.GetStreamAsync(url);
				return response;
			}  
			catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
			{
                var handler = OnNetworkFailure;
                if (handler != null) handler();

				return null;
			}
		}

		/// <summary>
		/// Serializes data to a JSON body. Every failure path ends in default(T); only some of them
		/// raise the event.
		/// </summary>
		internal static async Task<T> Post<T>(Type type, Object data, List<string> parameters = null)
		{
			var url = Config.GetFullURL(type);
			if (parameters != null)
			{
				for (int i = 0; i < parameters.Count; i++)
				{
					url = url.Replace("{" + i + "}", parameters[i]);
				}
			}

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");

					var response = await client.PostAsync(url, content);
					if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var body = await response.Content.ReadAsStringAsync();
						try
						{
							// Trial parse: a NullReferenceException returns default(T) at once.
							// Any other parse error raises the event here and then falls through,
							// so the repeat parse below throws again, the outer catch raises the
							// event a second time, and default(T) is returned.
							JsonConvert.DeserializeObject<T>(body);
						}
						catch (NullReferenceException)
						{
							return default(T);
						}
						catch (Exception)
						{
							var handler = OnNetworkFailure;
							if (handler != null) handler();
						}

						return JsonConvert.DeserializeObject<T>(body);
					}

					// Non-success, non-401 status: BadRequest returns default(T) directly, and
					// every other status falls out of the switch to the final default(T).
					try
					{
						var responseContent = await response.Content.ReadAsStringAsync();

						switch (response.StatusCode)
						{
							case HttpStatusCode.BadRequest:
								{
									return default(T);
								}
						}
					}
					catch (NullReferenceException)
					{
						return default(T);
					}
					catch (Exception)
					{
						var handler = OnNetworkFailure;
						if (handler != null) handler();
					}
				}
				catch (NullReferenceException)
				{
					return default(T);
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
			return default(T);
		}

		/// <summary>
		/// A null id throws NullReferenceException from ToString before the try, so it reaches the
		/// caller instead of the failure event.
		/// </summary>
		public static async Task<T> GetData<T>(Type type, string id)
		{
			var url = Config.GetFullURL(type).Replace("{0}", id.ToString());

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var response = await client.GetAsync(url);
					var statusCode = response.StatusCode;
					if (statusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
			return default(T);
		}
		/// <summary>
		/// Same as GetData, but sends the session cookie as a Security-Token header whenever it is
		/// not blank.
		/// </summary>
		public static async Task<T> GetMyData<T>(Type type, string id)
		{
			var url = Config.GetFullURL(type).Replace("{0}", id.ToString());

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					if (!string.IsNullOrWhiteSpace(DataManager.Cookie))
					{
						client.DefaultRequestHeaders.Add("Security-Token", DataManager.Cookie);
					}
					var response = await client.GetAsync(url);
					var statusCode = response.StatusCode;
					if (statusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
			return default(T);
		}

		/// <summary>
		/// Fills {0} with mobile and {1} with username. The Verify-Me header is sent only when
		/// securityKey is not blank.
		/// </summary>
		internal static async Task<T> GetSignUpDataWithWholeUrl<T>(Type type, string mobile, string username, string securityKey = null)
		{
			var url = Config.GetFullURL(type).Replace("{0}", mobile).Replace("{1}", username);

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					if (!string.IsNullOrWhiteSpace(securityKey))
						client.DefaultRequestHeaders.Add("Verify-Me", securityKey);
					var response = await client.GetAsync(url);
					var statusCode = response.StatusCode;
					if (statusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
			return default(T);
		}

        /// <summary>
        /// Placeholder order is {0} mobile, {1} otp, {2} deviceId, {3} source and {4}
        /// notificationRegistrationId. With the default empty id, {4} becomes an empty segment.
        /// </summary>
        internal static async Task<T> GetOTPDataWithWholeUrl<T>(Type type, string mobile, string otp, string deviceId, int source, string notificationRegistrationId = "")
		{
			var url = Config.GetFullURL(type).Replace("{0}", mobile).Replace("{1}", otp).Replace("{2}", deviceId).Replace("{3}", source.ToString());
            url = url.Replace("{4}", notificationRegistrationId);

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var response = await client.GetAsync(url);
					var statusCode = response.StatusCode;
					if (statusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
			return default(T);
		}


		/// <summary>
		/// Unlike most methods, this catch accepts only WebException and HttpRequestException. A
		/// 401, a JSON error or a malformed Config.BaseUrl therefore reaches the caller as an
		/// exception.
		/// </summary>
		public static async Task<T> Get<T>(Type type, string userid, string productId)
		{
			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					// A relative template would resolve against this base, while an absolute URL
					// ignores it.
					client.BaseAddress = new Uri(Config.BaseUrl);

					client.DefaultRequestHeaders.Accept.Clear();
					client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
					if (!string.IsNullOrWhiteSpace(DataManager.Cookie)) 
					{
						client.DefaultRequestHeaders.Add("Security-Token", DataManager.Cookie);
					}
					var url = Config.GetFullURL(type).Replace("{0}", userid).Replace("{1}", productId);
					var response = await client.GetAsync(url);
					if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
				{
                    var handler = OnNetworkFailure;
                    if (handler != null) handler();
				}
			}
			return default(T);
		}

		/// <summary>
		/// Fills {0} with the category, {1} with the genre and {2} with the product. A null
		/// argument throws from ToString before the try.
		/// </summary>
		public static async Task<T> GetRank<T>(Type type, string categoryId,string genreId, string productId)
		{
			var url = Config.GetFullURL(type).Replace("{0}", categoryId.ToString()).Replace("{1}",genreId.ToString()).Replace("{2}",productId.ToString());

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var response = await client.GetAsync(url);
					var statusCode = response.StatusCode;
					if (statusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
			return default(T);
		}

        /// <summary>
        /// callType goes into {0} of the Wishlist template, so a single endpoint serves every
        /// wishlist operation named by the caller.
        /// </summary>
        internal static async Task<T> WishlistManger<T>(string callType, string userId, string productId)
		{
			var url = Config.GetFullURL(Type.Wishlist).Replace("{0}", callType).Replace("{1}", userId).Replace("{2}", productId);
			HttpClientHandler handler = new HttpClientHandler();
			using (var client = new HttpClient(handler))
			{
				// Added before the try, so any exception here reaches the caller. HTTP header
				// names are case-insensitive, so this matches the "Security-Token" header used
				// elsewhere.
				client.DefaultRequestHeaders.Add("security-token", DataManager.Cookie);
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var response = await client.GetAsync(url);
					var statusCode = response.StatusCode;
					if (statusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception)
				{
					var actionHandler = OnNetworkFailure;
					if (actionHandler != null) actionHandler();
				}
			}
			return default(T);
		}

		/// <summary>
		/// Uses the reader base URL and returns true only for a success status. Network exceptions
		/// return false without raising the event, and a 401 exception propagates because the catch
		/// is filtered.
		/// </summary>
		internal static async Task<bool> PostReader<T>(Type type, Object data)
		{
			var url = Config.GetReaderBaseURL(type);
         
			using (var client = new HttpClient())
			{
				client.DefaultRequestHeaders.Add("security-token", DataManager.Cookie);
            
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
					var response = await client.PostAsync(url, content);
					var responseContent = await response.Content.ReadAsStringAsync();

					if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}

					if (response.IsSuccessStatusCode)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
				{
					
				}
			}
			return false;
		}

		/// <summary>
		/// True only when the status is successful and the body contains "success". Contains is an
		/// ordinal, case-sensitive match: {"status":"success"} gives true, "Success" gives false.
		/// </summary>
		internal static async Task<bool> PostReaderListData<T>(Type type, Object data)
		{
			var url = Config.GetReaderBaseURL(type);

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					if (!string.IsNullOrWhiteSpace(DataManager.Cookie))
					{
						client.DefaultRequestHeaders.Add("Security-Token", DataManager.Cookie);
					}
					var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
					var response = await client.PostAsync(url, content);

					if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}

					if (response.IsSuccessStatusCode)
					{
						var value = await response.Content.ReadAsStringAsync();
						if (value.Contains("success"))
							return true;
						else
							return false;
					}
					else
					{
						return false;
					}
				}
				catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
				{
                    
				}
			}
			return false;
		}

		/// <summary>
		/// Sends an empty POST with {0} as the user and {1} as the book. An unparsable body or a
		/// non-success status gives default(T). Network exceptions give default(T) without the
		/// event, and a 401 propagates.
		/// </summary>
		internal static async Task<T> PostReader<T>(Type type,string userId, string bookId)
		{
			var url = Config.GetReaderBaseURL(type).Replace("{0}", userId).Replace("{1}", bookId);

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					if (!string.IsNullOrWhiteSpace(DataManager.Cookie))
						client.DefaultRequestHeaders.Add("Security-Token", DataManager.Cookie);
					var response = await client.PostAsync(url, null);

					if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var responseContent = await response.Content.ReadAsStringAsync();
						try
						{
							// Trial parse that returns default(T) on any parse error, so the
							// repeat parse below runs only on a body already known to parse.
							JsonConvert.DeserializeObject<T>(responseContent);
						}
						catch (Exception)
						{
							return default(T);
						}

						return JsonConvert.DeserializeObject<T>(responseContent);
					}
					else
					{
						try
						{
							var responseContent = await response.Content.ReadAsStringAsync();

							switch (response.StatusCode)
							{
								case HttpStatusCode.BadRequest:
									{
										return default(T);
									}
							}
						}
						catch (Exception)
						{
							return default(T);
						}
					}
				}
				catch (Exception ex) when (ex is WebException || ex is HttpRequestException)
				{
					
				}
			}
			return default(T);
		}

		/// <summary>
		/// Logs an event with a GET and ignores the response. A null description becomes the
		/// literal "null", a null createdBy a single space and a null seriesId "0", while a null
		/// eventCategory, productId or event_source removes its placeholder.
		/// </summary>
		internal static async Task PostEvents(Type type, string eventId, string description = null, string createdBy = null, string eventCategory = null, string seriesId = null, string productId = null, string event_source = null)
		{
            var url = Config.GetFullURL(type).Replace("{0}", eventId).Replace("{1}", 
                (description != null)? description: "null").Replace("{2}", (createdBy != null)? createdBy : " ").Replace("{3}", eventCategory).Replace("{4}", (seriesId != null)? seriesId : "0").Replace("{5}", productId).Replace("{6}", event_source);
			using (var client = new HttpClient())
			{
				// Set before the try, so any exception from it reaches the caller.
				client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
				try
				{
					var responseData = await client.GetAsync(url);
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
		}

		/// <summary>
		/// data must already be form-encoded, because it is sent unchanged as
		/// application/x-www-form-urlencoded to the eCom URL. A parse failure follows the same path
		/// as in Post: the event fires twice and default(T) is returned.
		/// </summary>
		internal static async Task<T> PostPayment<T>(Type type, string data)
		{
			var url = Config.GeteComFullURL(type);

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var content = new StringContent(data, Encoding.UTF8, "application/x-www-form-urlencoded");
					var response = await client.PostAsync(url, content);

					if (response.StatusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var responseContent = await response.Content.ReadAsStringAsync();
						try
						{
							JsonConvert.DeserializeObject<T>(responseContent);
						}
						catch (Exception)
						{
							var actionHandler = OnNetworkFailure;
							if (actionHandler != null) actionHandler();
						}

						return JsonConvert.DeserializeObject<T>(responseContent);
					}
					else
					{
						try
						{
							var responseContent = await response.Content.ReadAsStringAsync();

							switch (response.StatusCode)
							{
								case HttpStatusCode.BadRequest:
									{
										return default(T);
									}
							}
						}
						catch (Exception)
						{
							var actionHandler = OnNetworkFailure;
							if (actionHandler != null) actionHandler();
						}
					}
				}
				catch (Exception)
				{
					var actionHandler = OnNetworkFailure;
					if (actionHandler != null) actionHandler();
				}
			}
			return default(T);
		}

		public static async Task<T> GetForPayment<T>(Type type, string transId, string otp = null)
		{
            // Every type except ResendPaymentOTP fills both {0} and {1}, so otp must be non-null
            // for those types; a null otp throws from ToString before the try and reaches the
            // caller.
            var url = (type != Type.ResendPaymentOTP) ? Config.GeteComFullURL(type).Replace("{0}", transId.ToString()).Replace("{1}", otp.ToString()) : Config.GeteComFullURL(type).Replace("{0}", transId.ToString());

			using (var client = new HttpClient())
			{
				try
				{
					client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
					var response = await client.GetAsync(url);
					var statusCode = response.StatusCode;
					if (statusCode == HttpStatusCode.Unauthorized)
					{
						throw new UnauthorizedAccessException("Try logging in again.");
					}
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();
						return JsonConvert.DeserializeObject<T>(content);
					}
				}
				catch (Exception)
				{
					var handler = OnNetworkFailure;
					if (handler != null) handler();
				}
			}
			return default(T);
		}
        
        public static async Task<T> GetMSISDNData<T>(Type type)
        {
            var url = Config.GetFullURL(type);
            url = url.Replace("https://", "http://");

            using (var client = new HttpClient())
            {
                try
                {
                    client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");
                    
                    var response = await client.GetAsync(url);
                    var statusCode = response.StatusCode;
                    if (statusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedAccessException("Try logging in again.");
                    }
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<T>(content);
                    }
                }
                catch (Exception)
                {
                    var handler = OnNetworkFailure;
                    if (handler != null) handler();
                }
            }
            return default(T);
        }

        internal static async Task<T> GetHEUserLogin<T>(Type type, string mobile, string deviceId, int source, string notificationRegistrationId = "")
        {
            // The placeholder order differs from GetOTPDataWithWholeUrl: here {1} is deviceId, {2}
            // is notificationRegistrationId and {3} is source.
            var url = Config.GetFullURL(type).Replace("{0}", mobile).Replace("{1}", deviceId).Replace("{2}", notificationRegistrationId);
            url = url.Replace("{3}", source.ToString());

            using (var client = new HttpClient())
            {
                try
                {
                    client.DefaultRequestHeaders.Add("user-agent", "Northwind_CALLENEX_MobileApp");

                    var response = await client.GetAsync(url);
                    var statusCode = response.StatusCode;
                    if (statusCode == HttpStatusCode.Unauthorized)
                    {
                        throw new UnauthorizedAccessException("Try logging in again.");
                    }
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<T>(content);
                    }
                }
                catch (Exception)
                {
                    var handler = OnNetworkFailure;
                    if (handler != null) handler();
                }
            }
            return default(T);
        }
    }
}
