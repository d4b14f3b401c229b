/*
 * Manages a user's products and bookmarks against the local Database and the remote API. A pack's
 * product list is cached as JSON in an ItemHashTable row keyed by the pack id plus
 * "_PackProducts". Ownership is decided from MyProduct rows by payment status, end date and
 * availability. Bookmarks are posted when online, or stored locally flagged IsAdded;
 * DeleteBookmarks later pushes added and deleted ones, then refreshes each affected book through
 * UpdateBookmarks.
 */
using System;
using System.Collections.Generic;
using SQLite.Net;
using Newtonsoft.Json;
using System.Linq;
using CALLENEX.DataLib.Models;
using System.Threading.Tasks;
using System.Net.Http;

namespace CALLENEX.DataLib {
	public partial class DataManager {
		public async Task GetBookContentUsingProductCode(string packId, string productId) {
			try {
				// Loads the pack first when no cached row exists, so the First call below can find
				// it; if it is still absent, First throws and the catch absorbs it.
				if (!Database.Table<ItemHashTable>().Any(x => x.Id.Equals(packId + "_PackProducts")))
					await UpdatePackageContentOfUser(packId);

				ItemHashTable packData = Database.Table<ItemHashTable>().First(x => x.Id.Equals(packId + "_PackProducts"));

				var bookHolder = JsonConvert.DeserializeObject<ProductBookHolder>(packData.Data);
				var book = bookHolder?.Products?.FirstOrDefault(x => x.ID.Equals(productId));
				book.last_download_read = DateTime.Now.ToString();

				// Keeps the original Updated value, so stamping the read time does not change the
				// cache's age.
				Database.InsertOrReplace(new ItemHashTable() {
					Id = (packId + "_PackProducts"),
					Data = JsonConvert.SerializeObject(bookHolder),
					Updated = packData.Updated,
					CacheFrequencyMinutes = 30
				});
			}
			catch (Exception ex) {

			}
		}

		public async Task<bool> CheckUserOwnProduct(string productId) {
			var product = Database.Table<MyProduct>().ToList();
			// Matches either a product id or a pack id, so owning a pack counts for the id passed.
			var isOwn = Database.Table<MyProduct>().Where(x => x.productID.Equals(productId) || x.Product_Pack_ID.Equals(productId)).FirstOrDefault();
			if (isOwn == null)
				return false;

			//Subscription
			if (isOwn.Purchasetype == "3") {
				if (isOwn?.PaymentStatus == "1") {
					if (DateTime.Now > DateTime.Parse(isOwn?.EndDate) && isOwn?.Subscribe_Status != "3")
						return false;
				}
			}

			//Expiry
			if (isOwn?.PaymentStatus == "1") {
				// With PaymentStatus "1" and an EndDate of yesterday, this returns false for every
				// purchase type.
				if (DateTime.Now > DateTime.Parse(isOwn?.EndDate))
					return false;
			}

			// Unpaid or other status "0"/"2" only denies access when Product_Availability is "1".
			if (isOwn?.PaymentStatus == "0" || isOwn?.PaymentStatus == "2") {
				if (isOwn.Product_Availability == "1") {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the first result, or null when the response or its Result list is null.
		/// </summary>
		public static async Task<RankResponse> GetRankData(string categoryId, string genreId, string productId) {
			var rankMainClass = await API.Request.GetRank<RankResponseMainClass>(API.Type.GetProductRank, categoryId, genreId, productId);
			return rankMainClass?.Result?.FirstOrDefault();
		}


		public static async Task<LoginResponse> GetMsisnd() {

			var gmsisdnMainClass = await API.Request.GetMSISDNData<LoginResponseObject>(API.Type.GetMSISDN);
			return gmsisdnMainClass?.Result?.FirstOrDefault();

		}



		public async void DeleteBookmarks() {


			var bookmarkData = Database.Table<Bookmark>().Where(x => x.IsAdded == true).ToList();
			var resp = await API.Request.PostReader<List<Bookmark>>(API.Type.AddBookmark, bookmarkData);
			var bookmarkDeleteData = Database.Table<Bookmark>().Where(x => x.IsDeleted == true).ToList();
			var resp2 = await API.Request.PostReader<List<Bookmark>>(API.Type.RemoveBookmark, bookmarkDeleteData);

			var dataList = new List<int>();

			// Added book 5 and deleted books 5 and 7 give the list 5, 5, 7; the Distinct below
			// refreshes 5 and 7 once each.
			dataList.AddRange(bookmarkData?.Select(x => x.bookId).Distinct());
			dataList.AddRange(bookmarkDeleteData?.Select(x => x.bookId).Distinct());

			foreach (var data in dataList.Distinct()) {
				UpdateBookmarks(data.ToString());

			}

		}

		public async Task<bool> AddBookmarks(List<Bookmark> bookmarks) {
			// Online, only the first bookmark's book is refreshed; offline rows are kept with
			// IsAdded for a later push.
			if (NetworkHelper.IsNetworkAvailable()) {
				await API.Request.PostReader<List<Bookmark>>(API.Type.AddBookmark, bookmarks);
				await UpdateBookmarks(bookmarks[0]?.bookId.ToString());
				return true;
			}

			try {
				foreach (var bookmark in bookmarks) {
					bookmark.IsAdded = true;
					Database.Insert(bookmark);
				}
				return true;
			}
			catch (Exception) {
				return false;
			}
		}
	}
}
