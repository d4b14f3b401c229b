/*
 * Wraps one Pack_details object of a pack description.
 */
namespace CALLENEX.DataLib.Models
{
    public class PackDesc
    {
        public PackDetails Pack_details { get; set; }
    }
}
