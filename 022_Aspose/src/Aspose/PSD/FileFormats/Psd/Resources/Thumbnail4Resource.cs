using Aspose.PSD.FileFormats.Psd.Resources;

namespace Aspose.PSD.FileFormats.Psd.Resources
{
    /// <summary>
    /// Represents psd thumbnail resource block
    /// </summary>
    public sealed class Thumbnail4Resource : ThumbnailResource
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Thumbnail4Resource()
        {
            // Only the ID and minimum version differ here; all data handling comes from
            // ThumbnailResource.
            ID = 0x0409;
        }

        public override int MinimalVersion
        {
            get
            {
                return 4;
            }
        }
    }
}
