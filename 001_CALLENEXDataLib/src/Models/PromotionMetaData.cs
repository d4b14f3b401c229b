/*
 * Describes a promotion by name and integer id, whether it is a group, and its group header texts.
 * MasterGroupId and GroupId are nullable, so they can be left null.
 */
namespace CALLENEX.DataLib.Models
{
    public class PromotionMetaData
    {
        public string PromotionName { get; set; }
        public int PromotionId { get; set; }
        public bool IsGroup { get; set; }
        public int? MasterGroupId { get; set; }
        public int? GroupId { get; set; }
        public string GroupHeader { get; set; }
        public string GroupSubHeader { get; set; }
    }
}
