using GalnoRas.Signature.Domain;

#region Aspose
#if REALENVIRONMENT

using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

#endif
#endregion

namespace GalnoRas.Signature.Options
{
    public sealed class TiffSaveOptions : ImagesSaveOptions
    {
        private TiffFormat _expectedTiffFormat;
		private ImagesSaveFileFormat _imagesSaveFileFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffSaveOptions"/> class.
        /// </summary>
        public TiffSaveOptions()
        {
            this.FileFormat = ImagesSaveFileFormat.Tiff;
            this.ExpectedTiffFormat = TiffFormat.TiffNoCompressionRgba;
        }

        /// <summary>
        /// Gets or sets the expected format of the tiff.
        /// </summary>
        /// <value>
        /// The expected format of the tiff.
        /// </value>
        public TiffFormat ExpectedTiffFormat { get { return _expectedTiffFormat; } set { _expectedTiffFormat = value; } }
		internal ImagesSaveFileFormat GetImagesFileFormat()
		{
			return _imagesSaveFileFormat;
		}
		internal void SetImagesFileFormat(ImagesSaveFileFormat format)
		{
			_imagesSaveFileFormat = format;
		}
        #region internal void

        internal override ImageOptionsBase BuildImageOptions(ImageOptionsBase imageOptions, Image sourceImage)
        {
            return new TiffOptions(ConvertTiffFormat(this.ExpectedTiffFormat));
        }
        internal TiffExpectedFormat ConvertTiffFormat(TiffFormat tiffsavefileformat)
        {
            switch (tiffsavefileformat)
            {
                case TiffFormat.Default:
                    return TiffExpectedFormat.Default;
                case TiffFormat.TiffLzwBw:
                    return TiffExpectedFormat.TiffLzwBw;
                case TiffFormat.TiffLzwRgb:
                    return TiffExpectedFormat.TiffLzwRgb;
                case TiffFormat.TiffLzwRgba:
                    return TiffExpectedFormat.TiffLzwRgba;
                case TiffFormat.TiffCcittFax3:
                    return TiffExpectedFormat.TiffCcittFax3;
                case TiffFormat.TiffCcittFax4:
                    return TiffExpectedFormat.TiffCcittFax4;
                case TiffFormat.TiffDeflateBw:
                    return TiffExpectedFormat.TiffDeflateBw;
                case TiffFormat.TiffDeflateRgb:
                    return TiffExpectedFormat.TiffDeflateRgb;
                case TiffFormat.TiffCcitRle:
                    return TiffExpectedFormat.TiffCcitRle;
                case TiffFormat.TiffJpegRgb:
                    return TiffExpectedFormat.TiffJpegRgb;
                case TiffFormat.TiffJpegYCbCr:
                    return TiffExpectedFormat.TiffJpegYCbCr;
                case TiffFormat.TiffNoCompressionBw:
                    return TiffExpectedFormat.TiffNoCompressionBw;
                case TiffFormat.TiffNoCompressionRgb:
                    return TiffExpectedFormat.TiffNoCompressionRgb;
                case TiffFormat.TiffNoCompressionRgba:
                    return TiffExpectedFormat.TiffNoCompressionRgba;
                default:
                    return TiffExpectedFormat.TiffNoCompressionRgba;
            }
            
        }

        #endregion
    }
}
