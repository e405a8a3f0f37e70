/*
 * Configures saving a document as a TIFF image and turns that choice into the SelneNo options the
 * image writer needs. The constructor fixes the inherited FileFormat to Tiff and
 * ExpectedTiffFormat to uncompressed RGBA, and callers may change ExpectedTiffFormat afterwards.
 * BuildImageOptions reads ExpectedTiffFormat, passes it through ToExpectedFormat and wraps the
 * result in a new TiffOptions, so the property's value at build time is what reaches the writer.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using SelneNo;
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Tiff.Enums;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Options to save a document as a TIFF image.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TiffSaveOptions : ImageSaveOptions
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TiffFormat expectedTiffFormat;
        /// <summary>
        /// Gets or sets the expected format of the disk based tiff image.
        /// Default value is 'TiffNoCompressionRgba'.
        /// </summary>
        /// <value>The expected tiff format.</value>
        public TiffFormat ExpectedTiffFormat
		{
            get
            {
                return expectedTiffFormat;
            }
			set
			{
                expectedTiffFormat = value;
			}
		}
        /// <summary>
        /// Kept apart from the inherited FileFormat property that the constructor sets; within this
        /// class only GetFileFormat and SetFileFormat read or write it, and the constructor leaves
        /// it at its default value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ImageSaveFileFormat imageFileFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffSaveOptions"/> class.
        /// </summary>
        public TiffSaveOptions()
        {
            FileFormat = ImageSaveFileFormat.Tiff;
            // Matches the fallback in ToExpectedFormat, so a freshly constructed instance and an
            // unmapped TiffFormat value both end up as uncompressed RGBA.
            ExpectedTiffFormat = TiffFormat.TiffNoCompressionRgba;
        }

        internal ImageSaveFileFormat GetFileFormat()
        {
            return imageFileFormat;
        }

        internal void SetFileFormat(ImageSaveFileFormat value)
        {
            imageFileFormat = value;
        }

        /// <summary>
        /// The options and image arguments are not read; each call returns a new TiffOptions built
        /// only from ExpectedTiffFormat, for example TiffLzwRgb yields TiffOptions for
        /// TiffExpectedFormat.TiffLzwRgb.
        /// </summary>
        internal override ImageOptionsBase BuildImageOptions(ImageOptionsBase options, Image image)
        {
            TiffOptions tiffOptions = new TiffOptions(ToExpectedFormat(ExpectedTiffFormat));
            return tiffOptions;
        }

        internal TiffExpectedFormat ToExpectedFormat(TiffFormat tiffFormat)
        {
            TiffExpectedFormat expectedTiffImageFormat = TiffExpectedFormat.TiffNoCompressionRgba;

            // Each member maps to the SelneNo member of the same name. A new TiffFormat
            // member needs its own case here, or it silently takes the fallback above.
            switch (tiffFormat)
            {
                // Default is passed on as the library's own Default member rather than as this
                // class's uncompressed RGBA default.
                case TiffFormat.Default:
                    expectedTiffImageFormat = TiffExpectedFormat.Default;
                    break;

                // lzw
                case TiffFormat.TiffLzwBw:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffLzwBw;
                    break;
                case TiffFormat.TiffLzwRgb:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffLzwRgb;
                    break;
                case TiffFormat.TiffLzwRgba:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffLzwRgba;
                    break;
                // ccitt
                case TiffFormat.TiffCcittFax3:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffCcittFax3;
                    break;
                case TiffFormat.TiffCcittFax4:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffCcittFax4;
                    break;
                // flate
                case TiffFormat.TiffDeflateBw:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffDeflateBw;
                    break;
                case TiffFormat.TiffDeflateRgb:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffDeflateRgb;
                    break;
                // rle
                case TiffFormat.TiffCcitRle:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffCcitRle;
                    break;
                // jpeg
                case TiffFormat.TiffJpegRgb:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffJpegRgb;
                    break;
                case TiffFormat.TiffJpegYCbCr:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffJpegYCbCr;
                    break;
                // no compression
                case TiffFormat.TiffNoCompressionBw:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffNoCompressionBw;
                    break;
                case TiffFormat.TiffNoCompressionRgb:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffNoCompressionRgb;
                    break;
                case TiffFormat.TiffNoCompressionRgba:
                    expectedTiffImageFormat = TiffExpectedFormat.TiffNoCompressionRgba;
                    break;
            }

            // When no case matched, the value assigned before the switch is returned unchanged.
            return expectedTiffImageFormat;
        }
    }
}
