/*
 * Nested layout of one pack section. A row carries group items, products and genre title rows, and
 * each genre title row holds genre subrows. Every level has its own ProductBook list.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class PackRow
    {
        public List<GroupItem> group_items { get; set; }
        public List<ProductBook> items { get; set; }
        public string pack_section { get; set; }
        public int  group_id { get; set; }
        /// <summary>
        /// Nullable, so a row may come without a master group id.
        /// </summary>
        public int? master_gp_id { get; set; }
        public List<GenreTitleRow> genre_title_row { get; set; }
    }

    public class GenreTitleRow
    {
        public string pack_section { get; set; }
        public List<GenersSubrow> geners_subrows { get; set; }
        public List<ProductBook> items { get; set; }
    }

    public class GenersSubrow
    {
        public int genre_id { get; set; }
        public string title_heading { get; set; }
        public List<ProductBook> items { get; set; }
    }

}
