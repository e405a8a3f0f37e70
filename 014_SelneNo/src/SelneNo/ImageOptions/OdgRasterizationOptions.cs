namespace SelneNo.ImageOptions
{
    /// <summary>
    /// RasterizationOptions wrapper class for <see cref="SelneNo.FileFormats.Odg.OdgImage"/>.
    /// </summary>
    public class OdgRasterizationOptions : OdRasterizationOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OdgRasterizationOptions"/> class.
        /// </summary>
        public OdgRasterizationOptions()
        { 
        }
    }
}
