/*
 * Exercises DataManager directly against the in-process server replacement, without the app's
 * screens. Each test gets a fresh device through Device.Start and a new server. Open builds a
 * DataManager on a SQLite file in a temp folder for the test instance, so a second database file
 * acts as a second device signed in as the same user. Sign-in reads the one-time code from the
 * server store. Work the manager starts without awaiting is polled for up to 50 × 100 ms, about
 * five seconds, before asserting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Host;
using CALLENEX.DataLib;
using CALLENEX.DataLib.Helpers;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Silo.PreProcessors;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.SupportingClasses.Connectivity;
using CALLENEX.Server;
using SQLite.Net;
using Xunit;

namespace CALLENEX.Tests
{
    /// <summary>
    /// Each DataLib job against the server replacement, started in-process on a free loopback port.
    /// </summary>
    public class ServerJobsTests : IAsyncLifetime
    {
        private const string Mobile = "959420000001";
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets its own temp
        /// folder and databases.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("callenex").FullName;
        private RunningServer server;
        private DataManager manager;

        public async Task InitializeAsync()
        {
            Device.Start();
            server = await Device.StartServerAsync();
            manager = Open();
        }

        public async Task DisposeAsync()
        {
            await Device.StopServerAsync(server);
        }

        /// <summary>
        /// Each call opens its own connection and helpers. The same file name reopens the same
        /// data, which is how a stored session is checked; another name gives a separate device.
        /// </summary>
        private DataManager Open(string database = "callenex.db") => new DataManager(new SQLiteConnection(Path.Combine(folder, database)), new FileManager(), new NetworkHelper(), new Preprocessor());

        private async Task SignIn(DataManager device = null, string deviceId = "device-1")
        {
            // Defaults to the test's main device, so SignIn(other, "device-2") signs the same
            // number in on a second database.
            device ??= manager;
            await device.LoginCall(Mobile, deviceId);
            await device.LoginOTPCall(Mobile, server.Store.PendingOtp(Mobile), deviceId, "reg-1");
        }

        [Fact]
        public async Task SignInWithThePrintedOtpStoresTheSession()
        {
            await manager.LoginCall(Mobile, "device-1");
            // A code other than the printed one must not sign in: the error field differs from 1,
            // and no session is stored.
            var wrong = await manager.LoginOTPCall(Mobile, "000000x", "device-1", "reg-1");
            Assert.NotEqual(1, wrong.Result[0].error);
            Assert.False(manager.IsLoggedIn);

            await manager.LoginOTPCall(Mobile, server.Store.PendingOtp(Mobile), "device-1", "reg-1");
            Assert.True(manager.IsLoggedIn);
            Assert.Equal(Mobile, manager.MobileNumber);
            Assert.False(string.IsNullOrEmpty(manager.UserId));
            // A second manager on the same file reports signed in, so the session is stored in
            // SQLite and not only in this object.
            Assert.True(Open().IsLoggedIn);
        }

        [Fact]
        public async Task LogoutEndsTheSessionAndKeepsTheLanguage()
        {
            await SignIn();
            await manager.SetSelectedLanguage("English");
            // The token is kept from before logout so that the server can be asked with it
            // afterwards; a 401 shows the session ended on the server as well.
            var token = DataManager.Cookie;
            var userId = manager.UserId;

            Assert.Equal(1, (await manager.Logout()).Result[0].error);
            Assert.False(manager.IsLoggedIn);
            Assert.Null(manager.UserId);
            Assert.Equal("English", manager.SelectedLanguage);
            using (var http = new HttpClient())
            {
                http.DefaultRequestHeaders.Add("Security-Token", token);
                var answer = await http.GetAsync(server.BaseAddress + "EBooksAPI/apiV1/index.php/mybooks/" + userId);
                Assert.Equal(HttpStatusCode.Unauthorized, answer.StatusCode);
            }
        }

        [Fact]
        public async Task CatalogueIsListedByCategoryWithSuggestions()
        {
            // One page is expected, holding one to three books, each with category "152".
            var page = await manager.FetchOnlineProducts(0, 3, "d", new PostProducts { Categories = new List<string> { "books" } });
            var products = Assert.Single(page).Products;
            Assert.InRange(products.Count, 1, 3);
            Assert.All(products, p => Assert.Equal("152", p.Category));

            await manager.GetAllSuggestionsData();
            Assert.NotEmpty(manager.GetSuggestionForSearch());
        }

        [Fact]
        public async Task StartUpLoadsThePacksAndTheUsersBooks()
        {
            await SignIn();
            await manager.BuyFreeProduct("1002");
            await manager.SyncEssentials();
            // Device.Start cleared StaticProperties, so these pack ids can only come from this
            // SyncEssentials call.
            Assert.Equal("501", StaticProperties.BookPackId);
            Assert.Equal("502", StaticProperties.JournalPackId);
            Assert.Equal("503", (await manager.GetMagazinePackData()).Id);
            // Start-up refreshes the user's books without awaiting it; a second refresh run here would race it.
            for (var i = 0; i < 50 && !manager.Database.Table<MyProduct>().Any(p => p.productID == 1002); i++)
                await Task.Delay(100);
            Assert.Contains(manager.Database.Table<MyProduct>().ToList(), p => p.productID == 1002);
        }

        [Fact]
        public async Task ReadingMarksFollowWhatAnotherDeviceLeftOnTheServer()
        {
            await SignIn();
            await manager.AddBookmark(new List<Bookmark> { new Bookmark { bookId = 1002, location = "4" } });
            // A mark on another book also succeeds, and book 1002 still has just one mark, so
            // marks are kept per book.
            Assert.True(await manager.AddBookmark(new List<Bookmark> { new Bookmark { bookId = 1001, location = "4" } }));
            Assert.Single(await manager.GetBookmarks("1002"));
            await manager.SaveHighlights(new List<HighlightModel> { new HighlightModel { bookId = 1002, pageNo = 4, highlights = new List<Highlight> { new Highlight { id = 1, text = "Thiri held the rail" } } } });
            await manager.UpdateHighlights("1002");

            // The second device, with its own database and device id, sees the highlight the first
            // one sent, and its removal of the mark reaches the first device's next read.
            var other = Open("other.db");
            await SignIn(other, "device-2");
            Assert.Equal("Thiri held the rail", Assert.Single(Assert.Single(await other.GetHighlights("1002")).highlights).text);
            await other.RemoveBookmark(new List<Bookmark> { new Bookmark { bookId = 1002, location = "4" } });

            Assert.Empty(await manager.GetBookmarks("1002"));
            // With the network down, the first device still reports no marks for the book.
            AndroidHost.NetworkUp = false;
            Assert.Empty(await manager.GetBookmarks("1002"));
        }

        [Fact]
        public async Task UnsubscribeAnswersWhetherAPackWasRunning()
        {
            await SignIn();
            // Unsubscribing from a pack the user never took answers error_code 8.
            Assert.Equal(8, (await manager.UnsubscribePack("503", "100", Mobile, "0", "magazine", "d")).error_code);
        }

        [Fact]
        public async Task EventsAreLoggedForTheUser()
        {
            await SignIn();
            // LogEvent is not awaited, so the server store is polled until the event shows up.
            manager.LogEvent("5", "Searched for poems", "152", null, "1001", "3");
            for (var i = 0; i < 50 && !server.Store.EventsOf(Mobile).Any(e => e.Contains("Searched for poems")); i++)
                await Task.Delay(100);
            Assert.Contains(server.Store.EventsOf(Mobile), e => e.Contains("Searched for poems"));
        }
    }
}
