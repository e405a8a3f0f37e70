using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;
using System;

namespace SelneNo.FileFormats.BigTiff
{
    /// <summary>
    /// Represents bigTiff image.
    /// </summary>
    [Configuration(FormatKind.BigTiff)]
    public sealed class BigTiffImage : TiffImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BigTiffImage" /> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public BigTiffImage(TiffFrame frame)
            : base(frame)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BigTiffImage" /> class.
        /// </summary>
        /// <param name="frames">The frames.</param>
        public BigTiffImage(TiffFrame[] frames)
            : base(frames)
        {
        }

        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <returns>file format</returns>
        public override FileFormat FileFormat
        {
            get { return FileFormat.BigTiff; }        
        }

        /// <summary>
        /// Add another page in the already saved bigTiff image. 
        /// </summary>
        /// <param name="page">New page <see cref="RasterImage"/> object.</param>
        /// <exception cref="ArgumentNullException"><paramref name="page"/> is null.</exception>
        public override void AddPage(RasterImage page)
        {
            // A null page is rejected before any frame is built, so the image is left unchanged.
            if (page == null)
            {
                throw new ArgumentNullException(StringTable.GetString(1522902082));
            }
            else
            {
                // Pages always take the default expected format; the page's own settings are not
                // asked for a format.
                TiffExpectedFormat format = TiffExpectedFormat.Default;

                // Wrapping the page with BigTiffOptions makes the added frame use BigTIFF options
                // rather than the plain TIFF options of the base type.
                TiffFrame bigTiffFrame = new TiffFrame(page, new BigTiffOptions(format));
                // The frame is added after the existing frames, so earlier pages keep their order.
                this.AddFrame(bigTiffFrame);
            }
        }
    }
}
