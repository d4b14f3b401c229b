/*
 * Highlight models for SQLite with SQLiteNet Extensions. A HighlightModel groups the highlights of
 * one page, and Highlight.PageNo is the foreign key of that OneToMany relation. Each Highlight
 * records its start, end and common ancestor as integer lists plus offsets, and may carry a Note.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class HighlightModel
    {
        /// <summary>
        /// pageNo alone is the key and bookId is not part of it, so two models with the same page
        /// number share one key.
        /// </summary>
        [PrimaryKey]
        public int pageNo { get; set; }

        [OneToMany]
        public List<Highlight> highlights { get; set; }

        public int bookId { get; set; }
    }

    public class Highlight
    {
        [PrimaryKey]
        public int id { get; set; }
        public List<int> commonAncestorContainer { get; set; }
        public List<int> startContainer { get; set; }
        public int startOffset { get; set; }
        public List<int> endContainer { get; set; }
        public int endOffset { get; set; }
        public string text { get; set; }
        public Note note { get; set; }
        public string date { get; set; }
        public string ChapterName { get; set; }

        [ForeignKey(typeof(HighlightModel))]
        public int PageNo { get; set; }
    }

    public class Note
    {
        /// <summary>
        /// The note's details text is its primary key, so two notes with the same text share one
        /// key.
        /// </summary>
        [PrimaryKey]
        public string details { get; set; }
        public string url { get; set; }
    }
}
