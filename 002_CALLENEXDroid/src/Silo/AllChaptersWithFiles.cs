namespace CALLENEX.Droid.Silo
{
    /// <summary>
    /// One entry of an EPUB's reading order: its title and its file, relative to the book's OPS
    /// folder.
    /// </summary>
    public class AllChaptersWithFiles
    {
        public string Title { get; set; }

        public string ContentPath { get; set; }
    }
}
