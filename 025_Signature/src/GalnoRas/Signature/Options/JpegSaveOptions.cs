/*
 * Holds the JPEG encoder settings and turns them into SelneNo JpegOptions when a signed image is
 * saved. The constructor sets FileFormat to Jpg and gives each encoder setting a starting value.
 * BuildImageOptions overrides the base method, so when ImagesSaveOptions.CreateImageOptions
 * reaches it, the result is always a new JpegOptions built from these properties. The
 * source-derived options are ignored. Three mapping methods translate this library's enums into
 * SelneNo's, each with its own fallback for unlisted values. Property values are stored as given,
 * with no range checks.
 */
using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Provides options to work with images in JPEG format.
    /// </summary>
    public sealed class JpegSaveOptions : ImagesSaveOptions
    {
        #region Fields

        private byte _bitsPerChannel;
        private JpegCompressionColorMode _colorType;
        private string _comment;
        private JpegCompressionMode _compressionType;
        private int _quality;
        private JpegRoundingMode _sampleRoundingMode;
        /// <summary>
        /// This field is separate from the inherited FileFormat and is reached only through
        /// GetFileFormat and SetFileFormat. The constructor sets the inherited property, not this
        /// field.
        /// </summary>
        private Domain.ImagesSaveFileFormat _fileFormat;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JpegSaveOptions"/> class.
        /// </summary>
        public JpegSaveOptions()
        {
            //Set default values
            FileFormat = ImagesSaveFileFormat.Jpg;
            // YCbCr is the starting color mode, unlike the Rgb fallback that ToNativeColorMode
            // uses for unlisted values.
            ColorType = JpegCompressionColorMode.YCbCr;
            CompressionType = JpegCompressionMode.Baseline;
            SampleRoundingMode = JpegRoundingMode.Extrapolate;
            // With 8 bits per channel, each color component holds 0 to 255.
            BitsPerChannel = 8;
            // A null comment is copied as is into JpegOptions.Comment.
            Comment = null;
            Quality = 75;
        }

        #endregion

        /// <summary>
        /// Gets or sets bits per channel.
        /// </summary>
        public byte BitsPerChannel
        {
            get { return _bitsPerChannel; }
            set { _bitsPerChannel = value; }
        }

        /// <summary>
        /// Gets or sets jpeg color mode.
        /// </summary>
        public JpegCompressionColorMode ColorType
        {
            get { return _colorType; }
            set { _colorType = value; }
        }

        /// <summary>
        /// Gets or sets jpeg comment.
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Gets or sets jpeg compression type.
        /// </summary>
        public JpegCompressionMode CompressionType
        {
            get { return _compressionType; }
            set { _compressionType = value; }
        }

        /// <summary>
        /// Gets or sets jpeg quality. Valid range is 0-100.
        /// </summary>
        public int Quality
        {
            get { return _quality; }
            // The value is stored without clamping, so out-of-range numbers reach the encoder
            // unchanged.
            set { _quality = value; }
        }

        /// <summary>
        /// Gets or sets jpeg sample rounding mode.
        /// </summary>
        public JpegRoundingMode SampleRoundingMode
        {
            get { return _sampleRoundingMode; }
            set { _sampleRoundingMode = value; }
        }
        /// <summary>
        /// Plain accessors for _fileFormat, which nothing else in this class reads.
        /// </summary>
        internal ImagesSaveFileFormat GetFileFormat()
        {
            return _fileFormat;
        }
     
        internal void SetFileFormat(ImagesSaveFileFormat format)
        {
            _fileFormat = format;
        }

        /// <summary>
        /// Initializes image options.
        /// </summary>
        /// <returns>Returns <see cref="T:SelneNo.ImageOptionsBase"/> instance.</returns>
        internal override SelneNo.ImageOptionsBase BuildImageOptions(SelneNo.ImageOptionsBase imageOptions, SelneNo.Image image)
        {
            // A new object is built on every call. Both parameters are ignored, so nothing from
            // the source format or image carries over.
            return new SelneNo.ImageOptions.JpegOptions
            {
                BitsPerChannel = BitsPerChannel,
                ColorType = ToNativeColorMode(ColorType),
                Comment = Comment,
                CompressionType = ToNativeCompressionMode(CompressionType),
                Quality = Quality,
                SampleRoundingMode = ToNativeRoundingMode(SampleRoundingMode)
            };
        }

        /// <summary>
        /// Maps one to one by name. Unlisted values fall back to Baseline, which is also the
        /// constructor default.
        /// </summary>
        internal SelneNo.FileFormats.Jpeg.JpegCompressionMode ToNativeCompressionMode(JpegCompressionMode type)
        {
            switch (type)
            {
                case JpegCompressionMode.Baseline:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionMode.Baseline;

                case JpegCompressionMode.JpegLs:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionMode.JpegLs;

                case JpegCompressionMode.Lossless:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionMode.Lossless;

                case JpegCompressionMode.Progressive:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionMode.Progressive;
                default:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionMode.Baseline;
                    
            }
        }

        /// <summary>
        /// Maps by name. Unlisted values become Rgb.
        /// </summary>
        internal SelneNo.FileFormats.Jpeg.JpegCompressionColorMode ToNativeColorMode(JpegCompressionColorMode type)
        {
            switch (type)
            {
                case JpegCompressionColorMode.Grayscale:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Grayscale;

                case JpegCompressionColorMode.Cmyk:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Cmyk;

                case JpegCompressionColorMode.Rgb:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Rgb;

                case JpegCompressionColorMode.YCbCr:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.YCbCr;

                case JpegCompressionColorMode.Ycck:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Ycck;

                default:
                    return SelneNo.FileFormats.Jpeg.JpegCompressionColorMode.Rgb;
            }
        }

        /// <summary>
        /// Unlisted values fall back to Extrapolate, which matches the constructor default.
        /// </summary>
        internal SelneNo.FileFormats.Jpeg.SampleRoundingMode ToNativeRoundingMode(JpegRoundingMode type)
        {
            switch (type)
            {
                case JpegRoundingMode.Extrapolate:
                    return SelneNo.FileFormats.Jpeg.SampleRoundingMode.Extrapolate;
                
                case JpegRoundingMode.Truncate:
                    return SelneNo.FileFormats.Jpeg.SampleRoundingMode.Truncate;

                default:
                    return SelneNo.FileFormats.Jpeg.SampleRoundingMode.Extrapolate;
            }
        }
    }
}
