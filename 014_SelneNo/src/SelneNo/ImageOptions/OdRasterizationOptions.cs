namespace SelneNo.ImageOptions
{
    /// <summary>
    /// RasterizationOptions wrapper class for <see cref="SelneNo.FileFormats.Odg.OdgImage" /> and <see cref="SelneNo.FileFormats.Cmx.CmxImage" />.
    /// </summary>
    public class OdRasterizationOptions : VectorRasterizationOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OdRasterizationOptions"/> class.
        /// </summary>
        public OdRasterizationOptions()
        {
        }
    }
}
