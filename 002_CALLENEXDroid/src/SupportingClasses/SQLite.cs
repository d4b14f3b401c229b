using System.IO;
using Android.App;
using CALLENEX.DataLib.Interfaces;

namespace CALLENEX.Droid.SupportingClasses
{
    /// <summary>
    /// The app's database: one SQLite file in the app's files folder.
    /// </summary>
    public class SQLite : ISQLite
    {
        private const string DatabaseFileName = "CALLENEX.db3";

        public global::SQLite.Net.SQLiteConnection GetConnection()
        {
            var path = Path.Combine(Application.Context.FilesDir.AbsolutePath, DatabaseFileName);
            return new global::SQLite.Net.SQLiteConnection(path);
        }
    }
}
