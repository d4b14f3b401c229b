/*
 * Reader enums for book format, interaction mode and page layout, plus a contract for search
 * results.
 */
namespace CALLENEX.DataLib.Odyssey
{
	public enum BookType
	{
		PDF, ePubReflowable, ePubFixed
	}

	public enum Mode
	{
		Normal, Highlights, Pencil
	}

	public enum LayoutMode
	{
		Single, Double
	}

	public interface ISearchResult
	{
		int PageNo { get; }
		string DisplayText { get; }
		string Type { get; }
		string Jump { get; }
	}
}
