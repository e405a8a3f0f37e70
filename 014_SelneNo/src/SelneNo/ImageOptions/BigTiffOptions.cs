using SelneNo.ImageOptions;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// The Big Tiff Options
    /// </summary>
    public sealed partial class BigTiffOptions : TiffOptions
    {
        /// <summary>
        /// Clones current options instance using all property values
        /// </summary>
        /// <returns> The <see cref="ImageOptionsBase"/>. </returns>
        public override ImageOptionsBase Clone()
        {
            // Building through this type's constructor keeps the clone a BigTiffOptions, not plain
            // TiffOptions.
            return new BigTiffOptions(this);
        }
    }
}
