/*
 * SQLite row that stores a Data string under a string Id, with its last Updated time and a cache
 * period in minutes.
 */
using SQLite;
using System;

namespace CALLENEX.DataLib.Models
{
    public class ItemHashTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Data { get; set; }

        public DateTime Updated { get; set; }

        public int CacheFrequencyMinutes { get; set; }

        /// <summary>
        /// sqlite-net creates rows through a public parameterless constructor.
        /// </summary>
        public ItemHashTable()
        {

        }
    }
}
