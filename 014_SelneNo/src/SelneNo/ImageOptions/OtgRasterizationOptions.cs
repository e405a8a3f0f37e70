namespace SelneNo.ImageOptions
{
    /// <summary>
    /// RasterizationOptions wrapper class for <see cref="SelneNo.FileFormats.Otg.OtgImage" />.
    /// </summary>
    public class OtgRasterizationOptions : OdRasterizationOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OtgRasterizationOptions"/> class.
        /// </summary>
        public OtgRasterizationOptions()
        { 
        }
    }
}
