/*
 * Abstracts obtaining a SQLite.Net connection, leaving the database location to the implementer.
 */
using SQLite.Net;

namespace CALLENEX.DataLib.Interfaces
{
	public interface ISQLite
	{
		SQLiteConnection GetConnection();
	}
}
