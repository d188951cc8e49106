/*
 * Plain data holder with three settable string properties: ProductID, FirmwareRelease and
 * UniqueID.
 */
namespace Zentadex
{
    public class bldata
    {
        public string ProductID { get; set; }
        public string FirmwareRelease { get; set; }
        public string UniqueID { get; set; }
    }
}
