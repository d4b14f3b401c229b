/*
 * Pairs a back-issue date string with the ProductBook it refers to.
 */
namespace CALLENEX.DataLib.Models
{
    public class BackNumbers
    {
        public string BackIssueDate { get; set; }
        public ProductBook Magazine { get; set; }
    }
}
