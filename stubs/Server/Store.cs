// Part of the stand-in for the app's web server (see Program.cs): the state kept in memory while it runs.
// Users and their tokens, the OTPs sent, each user's books, wishlist, bookmarks, highlights (with notes),
// downloads and event log, and the billing transactions. Everything is answered from what earlier requests
// stored here; nothing is written to disk.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace CALLENEX.Server
{
    internal sealed class User
    {
        public string Id;
        public string Mobile;
        public string Name;
        public readonly HashSet<string> Tokens = new HashSet<string>();
        public readonly Dictionary<string, OwnedItem> Owned = new Dictionary<string, OwnedItem>();
        public readonly Dictionary<string, DateTime> Wishlist = new Dictionary<string, DateTime>();
        public readonly List<JsonObject> Bookmarks = new List<JsonObject>();
        public readonly Dictionary<string, JsonNode> Highlights = new Dictionary<string, JsonNode>();
        public readonly Dictionary<string, DateTime> LastRead = new Dictionary<string, DateTime>();
        public readonly Dictionary<string, DateTime> LastDownload = new Dictionary<string, DateTime>();
        public readonly HashSet<string> TrialsUsed = new HashSet<string>();
    }

    /// <summary>A product or pack in a user's books (the DataLib's MyProduct, less what the catalogue gives).</summary>
    internal sealed class OwnedItem
    {
        public string ProductId;
        public string Purchasetype;          // "1" bought, "2" rented, "3" subscribed, "4" free
        public DateTime StartDate;
        public DateTime EndDate;
        public string SubscribeStatus = "";  // "1" running, "2" suspended (a daily charge failed), "3" unsubscribed
        public string Ponid = "";
        public string Price = "0";
        public int? SubFrequency;           // 1 monthly, 2 daily

        /// <summary>Its content may be read: not past its end date, nor suspended.</summary>
        public bool Readable => EndDate > DateTime.Now && SubscribeStatus != "2";
    }

    internal sealed class Transaction
    {
        public string Id;
        public string Mobile;
        public string ProductId;
        public string Price;
        public string PurchaseType;
        public string Frequency;
        public string Otp;
        public bool Paid;
    }

    public sealed class Store
    {
        public static readonly TimeSpan OtpLifetime = TimeSpan.FromMinutes(10);

        private readonly object gate = new object();
        private readonly Dictionary<string, User> usersByMobile = new Dictionary<string, User>();
        private readonly Dictionary<string, (string Code, DateTime Expires)> otps = new Dictionary<string, (string, DateTime)>();
        private readonly Dictionary<string, Transaction> transactions = new Dictionary<string, Transaction>();
        private readonly Dictionary<string, (string UserId, string ProductId)> grants = new Dictionary<string, (string, string)>();
        private readonly Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();
        private int nextUserId = 101;
        private int nextTransaction = 70001;
        private int nextBookmark = 1;

        internal static string Now(DateTime time)
        {
            return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        private static string Random(int bytes)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
        }

        private static string RandomDigits(int count)
        {
            return string.Concat(Enumerable.Range(0, count).Select(i => RandomNumberGenerator.GetInt32(10).ToString(CultureInfo.InvariantCulture)));
        }

        #region Sign-in

        /// <summary>The sign-in code last sent to this number and not used yet, or null (for tests).</summary>
        public string PendingOtp(string mobile)
        {
            lock (gate)
                return otps.TryGetValue(mobile, out var otp) && otp.Expires > DateTime.UtcNow ? otp.Code : null;
        }

        internal string SendOtp(string mobile)
        {
            var code = RandomDigits(6);
            lock (gate)
                otps[mobile] = (code, DateTime.UtcNow + OtpLifetime);
            return code;
        }

        /// <summary>Uses up a right code and signs the number in (a first sign-in makes the user); null otherwise.</summary>
        internal User SignIn(string mobile, string code, out string token)
        {
            token = null;
            lock (gate)
            {
                if (!otps.TryGetValue(mobile, out var otp) || otp.Expires <= DateTime.UtcNow || otp.Code != code)
                    return null;
                otps.Remove(mobile);
                if (!usersByMobile.TryGetValue(mobile, out var user))
                {
                    user = new User { Id = (nextUserId++).ToString(CultureInfo.InvariantCulture), Mobile = mobile, Name = mobile };
                    usersByMobile[mobile] = user;
                }
                token = Random(16);
                user.Tokens.Add(token);
                return user;
            }
        }

        internal User UserByToken(string token)
        {
            if (token == null) return null;
            lock (gate)
                return usersByMobile.Values.FirstOrDefault(u => u.Tokens.Contains(token));
        }

        internal User UserById(string id)
        {
            lock (gate)
                return usersByMobile.Values.FirstOrDefault(u => u.Id == id);
        }

        internal User UserByMobile(string mobile)
        {
            lock (gate)
                return mobile != null && usersByMobile.TryGetValue(mobile, out var user) ? user : null;
        }

        internal bool SignOut(string token)
        {
            var user = UserByToken(token);
            if (user == null) return false;
            lock (gate)
                return user.Tokens.Remove(token);
        }

        internal void Rename(User user, string name)
        {
            lock (gate)
                user.Name = name;
        }

        #endregion

        #region Event log

        /// <summary>The events logged for a mobile number ("" for events sent without one), oldest first.</summary>
        public IReadOnlyList<string> EventsOf(string mobile)
        {
            lock (gate)
                return events.TryGetValue(mobile ?? "", out var list) ? list.ToList() : new List<string>();
        }

        /// <summary>Keeps the event; event 13 ("read") of a signed-up number also marks the product as read now.</summary>
        internal void LogEvent(string mobile, string eventId, string description, string category, string seriesId, string productId, string source)
        {
            mobile = string.IsNullOrWhiteSpace(mobile) || mobile == "null" ? "" : mobile.Trim();
            lock (gate)
            {
                if (!events.TryGetValue(mobile, out var list))
                    events[mobile] = list = new List<string>();
                list.Add(string.Join("|", Now(DateTime.Now), eventId, description, category, seriesId, productId, source));
                if (eventId == "13" && usersByMobile.TryGetValue(mobile, out var user) && !string.IsNullOrEmpty(productId))
                    user.LastRead[productId] = DateTime.Now;
            }
        }

        #endregion

        #region Library

        internal List<OwnedItem> Owned(User user)
        {
            lock (gate)
                return user.Owned.Values.ToList();
        }

        internal OwnedItem FindOwned(User user, string productId)
        {
            lock (gate)
                return user.Owned.TryGetValue(productId, out var item) ? item : null;
        }

        internal void AddOwned(User user, OwnedItem item)
        {
            lock (gate)
                user.Owned[item.ProductId] = item;
        }

        internal bool RemoveOwned(User user, string productId)
        {
            lock (gate)
                return user.Owned.Remove(productId);
        }

        /// <summary>Ends the renewal of a running pack subscription; false when there is none.</summary>
        internal bool Unsubscribe(User user, string packId)
        {
            return EndRunning(user, packId, "3");
        }

        /// <summary>
        /// The carrier's daily charge for a running pack subscription failed: the pack stays in the user's books till
        /// its end date, its content suspended until it is renewed (ordered again). Only a test's own call in this
        /// process sets it; false when there is no running subscription.
        /// </summary>
        public bool FailDailyCharge(string mobile, string packId)
        {
            return EndRunning(UserByMobile(mobile), packId, "2");
        }

        private bool EndRunning(User user, string packId, string status)
        {
            lock (gate)
            {
                if (user == null || !user.Owned.TryGetValue(packId, out var item) || item.Purchasetype != "3" || item.SubscribeStatus != "1")
                    return false;
                item.SubscribeStatus = status;
                return true;
            }
        }

        internal DateTime? LastRead(User user, string productId)
        {
            lock (gate)
                return user.LastRead.TryGetValue(productId, out var time) ? time : (DateTime?)null;
        }

        internal DateTime? LastDownload(User user, string productId)
        {
            lock (gate)
                return user.LastDownload.TryGetValue(productId, out var time) ? time : (DateTime?)null;
        }

        internal bool TrialUsed(User user, string packId)
        {
            lock (gate)
                return user != null && user.TrialsUsed.Contains(packId);
        }

        internal void UseTrial(User user, string packId)
        {
            lock (gate)
                user.TrialsUsed.Add(packId);
        }

        /// <summary>True when added, false when the product was already in the list.</summary>
        internal bool AddWish(User user, string productId)
        {
            lock (gate)
            {
                if (user.Wishlist.ContainsKey(productId)) return false;
                user.Wishlist[productId] = DateTime.Now;
                return true;
            }
        }

        internal bool RemoveWish(User user, string productId)
        {
            lock (gate)
                return user.Wishlist.Remove(productId);
        }

        internal List<KeyValuePair<string, DateTime>> Wishes(User user)
        {
            lock (gate)
                return user.Wishlist.OrderByDescending(w => w.Value).ToList();
        }

        /// <summary>Makes a download address key for one user and product, and notes the time.</summary>
        internal string Grant(User user, string productId)
        {
            var ticket = Random(12);
            lock (gate)
            {
                grants[ticket] = (user.Id, productId);
                user.LastDownload[productId] = DateTime.Now;
            }
            return ticket;
        }

        internal string GrantedProduct(string ticket)
        {
            lock (gate)
                return grants.TryGetValue(ticket, out var grant) ? grant.ProductId : null;
        }

        #endregion

        #region Bookmarks and highlights

        private static string Field(JsonObject o, string name)
        {
            return o[name]?.ToString();
        }

        /// <summary>Adds the user's marks; a mark of the same book and location is replaced.</summary>
        internal void SaveBookmarks(User user, IEnumerable<JsonObject> marks)
        {
            lock (gate)
            {
                foreach (var mark in marks)
                {
                    user.Bookmarks.RemoveAll(b => Field(b, "bookId") == Field(mark, "bookId") && Field(b, "location") == Field(mark, "location"));
                    var stored = new JsonObject
                    {
                        ["Id"] = nextBookmark++,
                        ["custId"] = int.Parse(user.Id, CultureInfo.InvariantCulture),
                        ["bookId"] = int.TryParse(Field(mark, "bookId"), out var bookId) ? bookId : 0,
                        ["location"] = Field(mark, "location"),
                        ["date"] = Field(mark, "date") ?? Now(DateTime.Now),
                        ["bookmark_text"] = Field(mark, "bookmark_text"),
                        ["Timestamp"] = Field(mark, "Timestamp") ?? Now(DateTime.Now)
                    };
                    user.Bookmarks.Add(stored);
                }
            }
        }

        internal int RemoveBookmarks(User user, IEnumerable<JsonObject> marks)
        {
            lock (gate)
                return marks.Sum(mark => user.Bookmarks.RemoveAll(b => Field(b, "bookId") == Field(mark, "bookId") && Field(b, "location") == Field(mark, "location")));
        }

        internal JsonArray Bookmarks(User user, string bookId)
        {
            lock (gate)
                return new JsonArray(user.Bookmarks.Where(b => Field(b, "bookId") == bookId).Select(b => b.DeepClone()).ToArray());
        }

        /// <summary>
        /// The pages sent (HighlightModel rows, notes inside) become the highlights of their books: pages of
        /// those books that are not sent any more are dropped.
        /// </summary>
        internal void SaveHighlights(User user, IList<JsonObject> pages)
        {
            lock (gate)
            {
                foreach (var bookId in pages.Select(p => Field(p, "bookId")).Distinct().ToList())
                    foreach (var key in user.Highlights.Keys.Where(k => k.StartsWith(bookId + "/", StringComparison.Ordinal)).ToList())
                        user.Highlights.Remove(key);
                foreach (var page in pages)
                    user.Highlights[Field(page, "bookId") + "/" + Field(page, "pageNo")] = page.DeepClone();
            }
        }

        internal JsonArray Highlights(User user, string bookId)
        {
            lock (gate)
                return new JsonArray(user.Highlights.Where(h => h.Key.StartsWith(bookId + "/", StringComparison.Ordinal))
                    .OrderBy(h => (int?)h.Value["pageNo"] ?? 0).Select(h => h.Value.DeepClone()).ToArray());
        }

        #endregion

        #region Billing

        /// <summary>The payment code of a transaction that is not paid yet, or null (for tests).</summary>
        public string PendingPaymentOtp(string transId)
        {
            lock (gate)
                return transactions.TryGetValue(transId ?? "", out var t) && !t.Paid ? t.Otp : null;
        }

        /// <summary>The payment code of the number's latest transaction that is not paid yet, or null (for tests).</summary>
        public string PendingPaymentOtpOf(string mobile)
        {
            lock (gate)
                return transactions.Values.LastOrDefault(t => t.Mobile == mobile && !t.Paid)?.Otp;
        }

        internal Transaction NewTransaction(string mobile, string productId, string price, string purchaseType, string frequency)
        {
            lock (gate)
            {
                var t = new Transaction
                {
                    Id = (nextTransaction++).ToString(CultureInfo.InvariantCulture), Mobile = mobile, ProductId = productId,
                    Price = price, PurchaseType = purchaseType, Frequency = frequency, Otp = RandomDigits(4)
                };
                transactions[t.Id] = t;
                return t;
            }
        }

        internal Transaction FindTransaction(string id)
        {
            lock (gate)
                return transactions.TryGetValue(id ?? "", out var t) ? t : null;
        }

        internal string NewPaymentOtp(Transaction t)
        {
            lock (gate)
                return t.Otp = RandomDigits(4);
        }

        /// <summary>True when the code is right and the transaction was not paid before; marks it paid.</summary>
        internal bool Pay(Transaction t, string otp)
        {
            lock (gate)
            {
                if (t.Paid || t.Otp != otp) return false;
                t.Paid = true;
                return true;
            }
        }

        #endregion
    }
}
