/*
 * Holds the list of PromotionDialogueProducts entries.
 */
using System.Collections.Generic;

namespace CALLENEX.DataLib.Models
{
    public class PromotionDialogue
    {
        public List<PromotionDialogueProducts> Products { get; set; }
    }
}
