using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents configuration options related to image processing.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ImageOptions
    {
        /// <summary>
        /// Represents configuration options related to image processing.
        /// </summary>
        /// <param name="imageFormat">Format of <see cref="GalnoRas.Parser.Options.ImageOptions">options</see>.</param>
        public ImageOptions(ImageFormat imageFormat)
        {
            // The format is fixed at construction and is the only state this class holds.
            ImageFormat = imageFormat;
        }

        /// <summary>
        /// Image format.
        /// </summary>
        public GalnoRas.Parser.Options.ImageFormat ImageFormat { get; }
    }
}
