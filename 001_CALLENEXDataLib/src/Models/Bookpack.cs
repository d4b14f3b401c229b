/*
 * Wraps the package_data_json object of a pack response.
 */
namespace CALLENEX.DataLib.Models
{
    public class Bookpack
    {
        public PackageDataJson package_data_json { get; set; }

    }
}
