/*
 * Common shape of a search hit: the text to show, a type and a jump target string.
 */
namespace CALLENEX.DataLib.Odyssey
{
    public interface ISearchResult
    {
        string DisplayText { get; }
        string Type { get; }
        string Jump { get; }
    }
}
