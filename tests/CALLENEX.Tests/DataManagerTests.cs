using System;
using System.IO;
using System.Threading.Tasks;
using Android.Host;
using CALLENEX.DataLib;
using CALLENEX.DataLib.Models;
using CALLENEX.Droid.Silo.PreProcessors;
using CALLENEX.Droid.SupportingClasses;
using CALLENEX.Droid.SupportingClasses.Connectivity;
using SQLite.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALLENEX.Tests
{
    /// <summary>
    /// DataManager over a real SQLite file; no server is reachable (CALLENEX_SERVER points at a closed port).
    /// </summary>
    public class DataManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder and database
        /// file.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("callenex").FullName;

        /// <summary>
        /// Runs once, before the first instance is made, so that no manager in these tests can
        /// reach a server.
        /// </summary>
        static DataManagerTests()
        {
            Environment.SetEnvironmentVariable("CALLENEX_SERVER", "http://127.0.0.1:9/");
        }

        public DataManagerTests()
        {
            Device.Start();
        }

        private SQLiteConnection Connection() => new SQLiteConnection(Path.Combine(folder, "callenex.db"));

        private DataManager Open() => new DataManager(Connection(), new FileManager(), new NetworkHelper(), new Preprocessor());

        [Fact]
        public async Task CachedPromotionIsServedUntilMarkedSeen()
        {
            var manager = Open();
            // Of these three rows, only ID 1 has the Promotion status and is not yet shown. ID 2
            // is already shown and ID 3 has status 0, so exactly one row is expected.
            manager.Database.Insert(new PromotionDialogueProducts { ID = "1", Status = (int)BookStatusType.Promotion });
            manager.Database.Insert(new PromotionDialogueProducts { ID = "2", Status = (int)BookStatusType.Promotion, isAlreadyShown = true });
            manager.Database.Insert(new PromotionDialogueProducts { ID = "3", Status = 0 });

            var shown = await manager.GetPromotionDialogueProducts();
            Assert.Equal("1", Assert.Single(shown).ID);

            await manager.MarkPromotionAsSeen(shown[0]);
            Assert.Empty(await manager.GetPromotionDialogueProducts());
        }

        [Fact]
        public async Task OfflineBookmarksComeFromTheLocalRows()
        {
            AndroidHost.NetworkUp = false;
            var manager = Open();
            // With the network down, the answer comes from these rows. For book 5, p2 is deleted
            // and p3 belongs to book 6, so only p1 is left.
            manager.Database.Insert(new Bookmark { bookId = 5, location = "p1" });
            manager.Database.Insert(new Bookmark { bookId = 5, location = "p2", IsDeleted = true });
            manager.Database.Insert(new Bookmark { bookId = 6, location = "p3" });

            var marks = await manager.GetBookmarks("5");
            Assert.Equal("p1", Assert.Single(marks).location);
        }

        [Fact]
        public async Task AServerOutOfReachGivesNoAnswerRatherThanAnError()
        {
            var manager = Open();
            Assert.Null(await manager.RemoveProduct("1002"));
            Assert.Empty(await manager.GetHighlights("1002"));
        }

        public void Dispose()
        {
            // An IOException from the delete is swallowed, so cleanup cannot fail a test that has
            // already passed.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
