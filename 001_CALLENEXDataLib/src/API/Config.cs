/*
 * Maps each Type value to an endpoint path template and joins it to one of three bases, all built
 * from a single server address. That server defaults to a fixed address, and the CALLENEX_SERVER
 * environment variable replaces it when set; OnServer keeps the default's path and query on the
 * new server. The static constructor fills the table once, on first use of Config, while the base
 * properties read the variable again on every call. GetURL returns an entry with no base, and the
 * other helpers add one. None of these methods formats the templates, so the returned strings
 * still hold their {0}-style placeholders.
 */
namespace CALLENEX.DataLib.API
{
    using System.Collections.Generic;

    public static class Config
    {
        /// <summary>
        /// The server's address, from the CALLENEX_SERVER setting (for example http://127.0.0.1:5080/).
        /// </summary>
        private static string Server { get => OnServer("https://reader-portal.example/"); }

        /// <summary>
        /// A fixed address on the server of the CALLENEX_SERVER setting when it is set (its path and query kept),
        /// as given otherwise: the bases below and the app's own fixed addresses (the update's APK, the preview's web
        /// reader) follow it.
        /// </summary>
        public static string OnServer(string address)
        {
            // The variable is read on each call and not cached, so the result follows whatever
            // value it has at that moment.
            var server = System.Environment.GetEnvironmentVariable("CALLENEX_SERVER");
            // The value is concatenated as is, so it needs its own trailing slash. Example: an
            // address whose path and query is /a/b?x=1 becomes a/b?x=1 after TrimStart and is
            // appended to the variable. The Uri is built only in the override branch, where a
            // relative address throws UriFormatException; without the variable the address is
            // returned unparsed.
            return server == null ? address : server + new System.Uri(address).PathAndQuery.TrimStart('/');
        }

        /// <summary>
        /// Base used by GetFullURL. Like the other two bases, it appends a fixed path to Server and
        /// so follows the override.
        /// </summary>
        internal static string BaseUrl { get => Server + "EBooksAPI/apiV1/index.php/"; }

        /// <summary>
        /// Base used by GetReaderBaseURL.
        /// </summary>
        internal static string ReaderBaseUrl { get => Server + "API/"; }

        /// <summary>
        /// Base used by GeteComFullURL.
        /// </summary>
        internal static string eComBaseUrl { get => Server + "ecomapi/"; }

        /// <summary>
        /// Template table keyed by Type. Only the static constructor assigns it, and the four
        /// lookup methods read it.
        /// </summary>
        private static Dictionary<Type, string> URLs { get; set; }

        /// <summary>
        /// Runs once, before Config is first used. GetFreeBooks embeds Server here, so that entry
        /// keeps the server as it was at this moment, while the bases are recomputed on every
        /// access. A duplicate key in any Add throws ArgumentException, which surfaces as
        /// TypeInitializationException and makes Config unusable.
        /// </summary>
        static Config()
        {
            // The table is filled locally and assigned at the end, so URLs only ever holds the
            // finished table.
            var urls = new Dictionary<Type, string>();

            #region ServerUrl

            // The region names do not pick a base; the helper that is called does.
            urls.Add(Type.GetAllBooks, "api/PliPressAPI/GetProducts");
            urls.Add(Type.RemoveBook, "api/PliPressAPI/RemoveFromWishList/{0}");
            urls.Add(Type.PreviewBook, "api/Books/Preview/{0}");
            urls.Add(Type.PostToWishlist, "api/PliPressAPI/AddToWishList/{0}");
            // GetHiglights and GetHighlights (further down) are separate keys with different
            // templates.
            urls.Add(Type.GetHiglights, "api/EBookContent/Highlights/{0}");
            #endregion

            #region FreeBooksLink

            // This entry is a complete address on the server, so it should be read with GetURL; the
            // prefixing helpers would put a base in front of it.
            urls.Add(Type.GetFreeBooks, Server + "JsonFiles/all-books.json");

            #endregion

            #region StaticUrl

            urls.Add(Type.About, "staticpage/about");
            urls.Add(Type.Tutorial, "staticpage/help");
            urls.Add(Type.Terms, "staticpage/Terms");
            urls.Add(Type.Privacy, "staticpage/Privacy");

            #endregion

            #region BaseUrl

            urls.Add(Type.GetAllPromotionData, "promotionsdata/0");
            urls.Add(Type.GetBannerData, "staticpage/banner");
            urls.Add(Type.GetPromotionSpecificData, "promotionsdata/{0}");
            urls.Add(Type.GetAllProducts, "products_v2/{0}/{1}/{2}");
            urls.Add(Type.GetMagazinePack, "packages/magazine/{0}");
            urls.Add(Type.GetBackNumbers, "relatedproducts/{0}");
            urls.Add(Type.GetFreeProducts, "getfreeproducts/{0}");
            urls.Add(Type.Wishlist, "wishlist/{0}/{1}/{2}");
            urls.Add(Type.GetMasterDataEn, "masterdata_v2/en");
            urls.Add(Type.GetMyBooks, "mybooks/{0}");
            // The placeholders sit in the query string. With 12 and 34, once formatted, it becomes
            // bookmarks.php?custID=12&bookID=34.
            urls.Add(Type.GetBookmarks, "bookmarks.php?custID={0}&bookID={1}");
            urls.Add(Type.GetMasterDataMy, "masterdata_v2/my");
            urls.Add(Type.SignUp, "signup/{0}/{1}");
            urls.Add(Type.SignUpOTPCall, "signupauthenticateotp/{0}/{1}/{2}");
            urls.Add(Type.LoginCall, "sendotp/{0}/{1}");
            urls.Add(Type.LoginOTPCall, "authenticateotp/{0}/{1}/{2}?reg_id={3}");
            urls.Add(Type.DownloadUrl, "downloadebook/{0}/{1}");
            // Only two placeholders; the trailing segments are fixed in the template.
            urls.Add(Type.BuyFreeProduct, "addfreeproduct/{0}/{1}/4/0");
            urls.Add(Type.Logout, "logout");
            urls.Add(Type.EditProfile, "updateusername/{0}/{1}");
            urls.Add(Type.GetProductDetail, "get_product_details/{0}");
            // Has no placeholders, so it is usable as returned.
            urls.Add(Type.AddBookmark, "savebookmarks.php");
            urls.Add(Type.RemoveBookmark, "removebookmarks.php");
            urls.Add(Type.Notifications, "getnotifications/{0}");
            urls.Add(Type.LogEvent, "eventlog/{0}/{1}/{2}/{3}/{4}/{5}/{6}");
            // Six placeholders in the query string, with lang fixed to en.
            urls.Add(Type.UnsubscribePack, "unsubscribe.php?product_id={0}&price={1}&mobile_number={2}&transID={3}&subscription_type={4}&frequency={5}&lang=en");
            urls.Add(Type.LatestAppVersion, "get_device_version/Android");
            urls.Add(Type.OTPCallForPayment, "placeorderAPP.php");
            urls.Add(Type.VerifyPaymentOTP, "validateOTPAPP.php?transid={0}&otp={1}");
            urls.Add(Type.ResendPaymentOTP, "regenerateOTPAPP.php?transid={0}");
            urls.Add(Type.GetProductRank, "get_product_rank/{0}/{1}/{2}");
            urls.Add(Type.GetTopSellingProducts, "get_top_selling_products");
            urls.Add(Type.GetLatestUploadedProducts, "get_latest_products");
            urls.Add(Type.GetReadAccess, "CheckIfUserHasReadAccess/{0}/{1}");
            urls.Add(Type.GetMSISDN, "getMSISDN");
            urls.Add(Type.LoginHE, "HESignUpAndSignIn/{0}/{1}/{2}/{3}");
            urls.Add(Type.GetOTPForNoHE, "NoHESendOTP/{0}/{1}");
            urls.Add(Type.AuthenticateOTPForNoHE, "NoHEAuthenticateOTP/{0}/{1}/{2}/{3}/{4}");
            urls.Add(Type.GetProductsOfGroup, "GetAllProductsForGroup/{0}");
            urls.Add(Type.GetHighlights, "highlight.php?custID={0}&bookID={1}");
            urls.Add(Type.SaveHighlights, "savehighlight.php");
            urls.Add(Type.GetAllGroupsForPromotion, "GetAllGroupsForPromotion/{0}");
            urls.Add(Type.GetBookPackData, "packages_phase4_bookpack");
            urls.Add(Type.GetGroupProductsBookPack, "GetAllBookPackProductsForGroup/{0}/{1}/{2}");
            urls.Add(Type.GetPackProductsOfUser, "get_downloaded_read_products/{0}/{1}");
            urls.Add(Type.RemoveProductFromMyBooks, "remove_product_from_my_books/{0}/{1}");
            urls.Add(Type.GetSuggestions, "search_suggestion/{0}");
            urls.Add(Type.GetJournalPack, "packages_phase4_journalpack");
            urls.Add(Type.PromotionDialogue, "get_promotional_popup");

            #endregion

            URLs = urls;
        }

        /// <summary>
        /// Returns the stored entry with no base. A Type that was never added throws
        /// KeyNotFoundException.
        /// </summary>
        internal static string GetURL(Type type)
        {
            return URLs[type];
        }

        /// <summary>
        /// Example: Type.Logout gives Server + EBooksAPI/apiV1/index.php/logout.
        /// </summary>
        internal static string GetFullURL(Type type)
        {
            return BaseUrl + URLs[type];
        }

        /// <summary>
        /// Same lookup with the eCom base. It accepts any Type, whichever region the entry was
        /// added in.
        /// </summary>
        internal static string GeteComFullURL(Type type)
        {
            return eComBaseUrl + URLs[type];
        }

        /// <summary>
        /// Same lookup with the reader base.
        /// </summary>
        internal static string GetReaderBaseURL(Type type)
        {
            return ReaderBaseUrl + URLs[type];
        }
    }
}
