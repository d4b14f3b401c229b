namespace CALLENEX.DataLib.Models
{
    /// <summary>
    /// A package that holds a product, with the package's download URL for it.
    /// </summary>
    public class ProductPackage
    {
        public string PackageId { get; set; }

        public string Downloadurl { get; set; }
    }

    /// <summary>
    /// A product owned through a package.
    /// </summary>
    public class ProductPackage1
    {
        public string ProductId { get; set; }
    }
}
