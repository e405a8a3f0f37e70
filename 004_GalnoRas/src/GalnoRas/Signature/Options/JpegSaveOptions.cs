/*
 * Holds the JPEG encoding settings for a saved image and turns them into the imaging library's own
 * JpegOptions. BuildImageOptions creates a new native options object, copies each setting into it,
 * and maps every enum through one of the ToNative* switches. Once compression is set,
 * ApplyJpegLsSettings adds the extra setting that JPEG-LS needs. The output file format is kept in
 * its own field, which only the internal get and set pair reads or changes.
 */
using SelneNo.FileFormats.Jpeg;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options.Appearances;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// JPEG format save options
    /// </summary>
    [ComVisible(false)]
    public sealed class JpegSaveOptions : ImageSaveOptions
    {
        /// <summary>
        /// Plain backing stores for the public properties; none of the setters checks ranges, so
        /// each value reaches the native options exactly as stored.
        /// </summary>
        private byte _bitsPerChannel;
        private JpegCompressionColorMode _colorType;
        private string _comment;
        private JpegCompressionMode _compressionType;
        private int _quality;
        private JpegRoundingMode _sampleRoundingMode;
        /// <summary>
        /// Separate from the FileFormat set in the constructor; nothing here assigns it except
        /// SetOutputFileFormat, so until then it holds the enum's default value.
        /// </summary>
        private ImageSaveFileFormat _enumFileFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="JpegSaveOptions"/> class.
        /// </summary>
        public JpegSaveOptions()
        {
            // These defaults are what BuildImageOptions passes on if the caller changes nothing: a
            // new instance yields baseline YCbCr with 8 bits per channel at quality 75 and no
            // comment.
            this.FileFormat = ImageSaveFileFormat.Jpg;

            this.ColorType = JpegCompressionColorMode.YCbCr;
            this.CompressionType = JpegCompressionMode.Baseline;
            this.SampleRoundingMode = JpegRoundingMode.Extrapolate;
            this.BitsPerChannel = 8;
            this.Comment = null;
            this.Quality = 75;
        }

        /// <summary>
        /// Gets or sets the bits per channel
        /// </summary>
        public byte BitsPerChannel
        {
            get { return _bitsPerChannel; }
            set { _bitsPerChannel = value; }
        }

        /// <summary>
        /// Gets or sets the type of the JPEG format color
        /// </summary>
        public JpegCompressionColorMode ColorType
        {
            get { return _colorType; }
            set { _colorType = value; }
        }

        /// <summary>
        /// Gets or sets the comment
        /// </summary>
        /// <value>The comment.</value>
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Gets or sets the JPEG compression mode
        /// </summary>
        public JpegCompressionMode CompressionType
        {
            get { return _compressionType; }
            set { _compressionType = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the quality of the result image in the interval [1..100],
        /// where 1 means the worst quality, but high compression; 100 means the best quality,
        /// but small compression
        /// Default is 75
        /// </summary>
        public int Quality
        {
            get { return _quality; }
            // Any int is accepted, so a value such as 0 or 150 is passed unchanged to the native
            // Quality instead of being clamped to 1..100.
            set { _quality = value; }
        }

        /// <summary>
        /// Gets or sets the sample rounding mode.
        /// </summary>
        public JpegRoundingMode SampleRoundingMode
        {
            get { return _sampleRoundingMode; }
            set { _sampleRoundingMode = value; }
        }

        internal ImageSaveFileFormat GetOutputFileFormat()
        {
            return _enumFileFormat;
        }

        internal void SetOutputFileFormat(ImageSaveFileFormat enumFileFormat)
        {
            _enumFileFormat = enumFileFormat;
        }

        /// <summary>
        /// Always returns a newly created JpegOptions built only from this instance's properties.
        /// </summary>
        internal override SelneNo.ImageOptionsBase BuildImageOptions(SelneNo.ImageOptionsBase options, SelneNo.Image image)
        {
            SelneNo.ImageOptions.JpegOptions resultOptions = new SelneNo.ImageOptions.JpegOptions();

            resultOptions.BitsPerChannel = BitsPerChannel;
            resultOptions.ColorType = ToNativeColorMode(ColorType);
            resultOptions.Comment = Comment;
            resultOptions.CompressionType = ToNativeCompressionMode(CompressionType);
            resultOptions.Quality = Quality;
            resultOptions.SampleRoundingMode = ToNativeRoundingMode(SampleRoundingMode);

            // Must come after CompressionType is assigned, because it reads the already converted
            // mode from resultOptions rather than from this instance.
            ApplyJpegLsSettings(resultOptions);

            return resultOptions;

        }

        /// <summary>
        /// Maps each of the four known modes one to one; any other value, e.g.
        /// (JpegCompressionMode)99, falls back to Baseline rather than throwing.
        /// </summary>
        internal SelneNo.FileFormats.Jpeg.JpegCompressionMode ToNativeCompressionMode(JpegCompressionMode mode)
        {
            switch (mode)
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
        /// Unmapped values fall back to Rgb, which differs from the YCbCr default that the
        /// constructor sets.
        /// </summary>
        internal SelneNo.FileFormats.Jpeg.JpegCompressionColorMode ToNativeColorMode(JpegCompressionColorMode mode)
        {
            switch (mode)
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
        /// Only Extrapolate and Truncate are mapped; any other value becomes Extrapolate.
        /// </summary>
        internal SelneNo.FileFormats.Jpeg.SampleRoundingMode ToNativeRoundingMode(JpegRoundingMode mode)
        {
            switch (mode)
            {
                case JpegRoundingMode.Extrapolate:
                    return SelneNo.FileFormats.Jpeg.SampleRoundingMode.Extrapolate;
                case JpegRoundingMode.Truncate:
                    return SelneNo.FileFormats.Jpeg.SampleRoundingMode.Truncate;
                default:
                    return SelneNo.FileFormats.Jpeg.SampleRoundingMode.Extrapolate;
            }
        }

        internal void ApplyJpegLsSettings(SelneNo.ImageOptions.JpegOptions options)
        {
            // Both checks must pass: null options or any other compression mode leave the options
            // untouched, and only JPEG-LS gets its interleave mode set to None.
            if (options != null && options.CompressionType == SelneNo.FileFormats.Jpeg.JpegCompressionMode.JpegLs)
                options.JpegLsInterleaveMode = SelneNo.FileFormats.Jpeg.JpegLsInterleaveMode.None;
        }
    }
}
