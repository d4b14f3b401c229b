/*
 * SQLite row that tracks one book download: its URL, type, size text, integer progress and a
 * finished flag. The key is an auto-incremented Id, not BookId.
 */
using SQLite;
using System;

namespace CALLENEX.DataLib.Models
{
    public class DownloadBook
    {
        [PrimaryKey,AutoIncrement]
        public int Id { get; set; }
        public int Progress { get; set; }
        public string BookId { get; set; }
        public bool IsDownloaded { get; set; }
        public string DownloadUrl { get; set; }
        public string eBookType { get; set; }
        public string filesize { get; set; }
    }
}
