/*
 * Sets up the local SQLite store that the rest of DataManager reads and writes. It creates the
 * model tables, loads the saved session token into the static Cookie, and relays network failures
 * and preprocessor progress to this class's events. User details and flags are stored as Key/Value
 * Configuration rows, and each read goes through GetConfiguration.
 */
using System.Linq;
using System.Threading.Tasks;
using CALLENEX.DataLib.Interfaces;
using CALLENEX.DataLib.Models;
using SQLite.Net;

namespace CALLENEX.DataLib
{
    public partial class DataManager
    {
        private string deviceId;

        public DataManager(SQLiteConnection database, IFileManager fileManager, INetworkHelper networkHelper, ISiloPreprocessor preprocessor)
        {
            Database = database;
            FileManager = fileManager;
            NetworkHelper = networkHelper;

            // The tables are made before Cookie is read below, because GetConfiguration queries
            // the Configuration table.
            Database.CreateTable<ItemHashTable>();
            Database.CreateTable<Configuration>();
            Database.CreateTable<MyProduct>();
            Database.CreateTable<ProductBook>();
            Database.CreateTable<Banners>();
            Database.CreateTable<Bookmark>();
            Database.CreateTable<DownloadBook>();
            Database.CreateTable<ProductDownloadData>();
            Database.CreateTable<PromotionDialogueProducts>();
            Database.CreateTable<ProductPackage1>();
            // The book tables DeleteBook clears, with just the column its SQL names.
            Database.Execute("create table if not exists Item (productID)");
            Database.Execute("create table if not exists BookContent (BookId)");
            Database.Execute("create table if not exists ChapterModel (BookId)");
            Database.Execute("create table if not exists ParaContent (BookId)");
            Database.Execute("create table if not exists BookImageUrl (BookId)");

            // The session token survives restarts only through its Configuration row.
            Cookie = GetConfiguration("Token");

            // The lambda reads OnNetworkFailure only when Request raises its event, so handlers
            // added after construction are still reached.
            API.Request.OnNetworkFailure += () => OnNetworkFailure?.Invoke();
            this.preprocessor = preprocessor;
            // A null preprocessor is allowed here, and DownloadAndExtract calls it with ?. as
            // well.
            if (preprocessor != null)
                preprocessor.OnProgressChanged += (bookId, progress) => OnDownloadProgressChanged?.Invoke(bookId, progress);
        }

        public SQLiteConnection Database { get; private set; }

        public INetworkHelper NetworkHelper { get; private set; }

        /// <summary>
        /// Static and reassigned by every constructor call, so all instances share the file manager
        /// passed in last.
        /// </summary>
        public static IFileManager FileManager { get; private set; }

        /// <summary>
        /// The session token sent as Security-Token; set at login, cleared at logout.
        /// </summary>
        public static string Cookie { get; internal set; }

        /// <summary>
        /// Static, so all instances' listeners hear it. It receives the book id as an int with 0 to
        /// 99 while bytes arrive, 100 once extracted, 0 on failure, and whatever the preprocessor
        /// reports.
        /// </summary>
        public static event DownloadProgressHandler OnDownloadProgressChanged;

        public event CustomEventHandler CrashMessage;

        /// <summary>
        /// Raised with the exception's message when a download or extraction fails.
        /// </summary>
        public event CustomEventHandler FailureMessage;

        public event EmptyEventHandler OnNetworkFailure;

        public string MobileNumber => GetConfiguration("Mobile");

        public string UserId => GetConfiguration("user_id");

        public string UserName => GetConfiguration("user_name");

        public string SelectedLanguage => GetConfiguration("UserSelectedLanguage");

        /// <summary>
        /// Reads the stored Token row rather than the Cookie property, so it reflects what is saved
        /// in the database.
        /// </summary>
        public bool IsLoggedIn => !string.IsNullOrEmpty(GetConfiguration("Token"));

        /// <summary>
        /// "false" until the first launch's tutorial has ended and UpdateFirstLaunch was called.
        /// </summary>
        public string isAppLauchedFirstTime => GetConfiguration("AppLaunchedFirstTime") ?? "false";

        public void UpdateFirstLaunch()
        {
            // After this call, isAppLauchedFirstTime reads "true" instead of falling back to
            // "false".
            Database.InsertOrReplace(new Configuration { Key = "AppLaunchedFirstTime", Value = "true" });
        }

        public void UpdateVersionNumber(int versionCode)
        {
            // Stored as decimal text, so versionCode 42 becomes the value "42".
            Database.InsertOrReplace(new Configuration { Key = "VersionNumber", Value = versionCode.ToString() });
        }

        /// <summary>
        /// Start-up refresh of the packs, the user's books and pending downloads.
        /// </summary>
        public async Task SyncEssentials()
        {
            await InitializeApp();
        }

        private string GetConfiguration(string key)
        {
            // Returns null when no row has the key, which is why isAppLauchedFirstTime supplies
            // its own default.
            return Database.Table<Configuration>().FirstOrDefault(x => x.Key == key)?.Value;
        }
    }
}
