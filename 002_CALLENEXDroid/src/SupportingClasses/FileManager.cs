using System.IO;
using System.Linq;
using Android.App;
using CALLENEX.DataLib.Interfaces;

namespace CALLENEX.Droid.SupportingClasses
{
    /// <summary>
    /// Book files in the app's files folder: "&lt;id&gt;/&lt;id&gt;.pdf", "&lt;id&gt;/OPS/...",
    /// "&lt;id&gt;/thumbnails/...". A name is taken relative to that folder; a full path (as
    /// GetFullPath gives) is taken as it is.
    /// </summary>
    public class FileManager : IFileManager
    {
        private readonly string root = Application.Context.FilesDir.AbsolutePath;

        public string GetFullPath(string filename)
        {
            return Path.Combine(root, filename);
        }

        public Stream Read(string filename)
        {
            return File.OpenRead(GetFullPath(filename));
        }

        /// <summary>
        /// True for a file or a folder that holds something (a downloaded book is its folder; the empty
        /// folder DeleteBook leaves for the next download is not).
        /// </summary>
        public bool Exists(string filename)
        {
            var path = GetFullPath(filename);
            return File.Exists(path) || Directory.Exists(path) && Directory.EnumerateFileSystemEntries(path).Any();
        }

        public bool ExistsAbsolute(string fileWithPath)
        {
            return File.Exists(fileWithPath) || Directory.Exists(fileWithPath);
        }

        public void Delete(string filename)
        {
            var path = GetFullPath(filename);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public Stream Write(string filename)
        {
            return WriteAbsolute(GetFullPath(filename));
        }

        /// <summary>
        /// Creates (or replaces) the file, making its folder first.
        /// </summary>
        public Stream WriteAbsolute(string fileWithPath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fileWithPath));
            return File.Create(fileWithPath);
        }

        public void DeleteFiles()
        {
            foreach (var file in Directory.GetFiles(root))
            {
                File.Delete(file);
            }
            foreach (var folder in Directory.GetDirectories(root))
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Removes a book: its folder and everything in it.
        /// </summary>
        public void DeleteFile(string bookId)
        {
            var folder = GetFullPath(bookId);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
