using SQLite;

namespace CALLENEX.DataLib.Models
{
    /// <summary>
    /// Promotional pop-up entry, stored by its string ID.
    /// </summary>
    public class PromotionDialogueProducts
    {
        [PrimaryKey]
        public string ID { get; set; }
        public string Title { get; set; }

        public string ImageLink { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }
        public string WebLink { get; set; }

        public string AppLink { get; set; }

        /// <summary>
        /// isAlreadyShown is a local flag; keeping it across refreshes depends on not overwriting
        /// the stored row.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// This property will be used to show the promotional dialog only one time
        /// </summary>
        public bool isAlreadyShown { get; set; }


    }
}
