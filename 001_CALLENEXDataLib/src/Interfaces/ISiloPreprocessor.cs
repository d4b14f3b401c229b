/*
 * Processes a book package of a given type and reports progress through an event.
 */
namespace CALLENEX.DataLib.Interfaces
{
	public interface ISiloPreprocessor
	{
		event DataManager.DownloadProgressHandler OnProgressChanged;

		void ProcessBook(string package, string type);
	}
}
