/*
 * Abstracts per-platform file storage: resolving paths, opening read and write streams, checking
 * existence and deleting files.
 */
using System.IO;

namespace CALLENEX.DataLib.Interfaces
{
	public interface IFileManager
	{
		string GetFullPath(string filename);
		Stream Read(string filename);
		bool Exists(string filename);
		void Delete(string filename);
		Stream Write(string filename);
		Stream WriteAbsolute(string fileWithPath);
		void DeleteFiles();
		void DeleteFile(string bookId);
	}
}
