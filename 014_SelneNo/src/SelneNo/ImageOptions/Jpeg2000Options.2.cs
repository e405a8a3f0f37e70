using SelneNo.FileFormats.Jpeg2000;

namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Defines options for JPEG2000 images. Derives from <see cref="ImageOptionsBase"/> to inherit
    /// image properties functionality. Extends it with <see cref="Codec"/> property for
    /// codec to store image with.
    /// </summary>
    public class Jpeg2000Options: ImageOptionsBase
    {
        private Jpeg2000Codec _codec;

        private bool _irreversible;

        private string[] _comments;

        private int[] _ratios;
        /// <summary>
        /// Default constructor
        /// </summary>
        public Jpeg2000Options() { }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="jpeg2000Options">Options to copy</param>
        public Jpeg2000Options(Jpeg2000Options jpeg2000Options) : base(jpeg2000Options)
        {
            // The comment array is copied element by element, so later changes to the source array
            // do not show in the copy. When the source has null comments, the copy keeps its own
            // default of null.
            if (jpeg2000Options.Comments != null)
            {
                var comments = new string[jpeg2000Options.Comments.Length];
                for (int i = 0; i < jpeg2000Options.Comments.Length; ++i)
                {
                    comments[i] = jpeg2000Options.Comments[i];
                }
                Comments = comments;
            }
            // The comments, codec, XmpData, Irreversible and CompressionRatios are copied here.
            _codec = jpeg2000Options._codec;
            _irreversible = jpeg2000Options._irreversible;
            _ratios = jpeg2000Options._ratios == null ? null : (int[])jpeg2000Options._ratios.Clone();
            // XmpData is assigned by reference, so the copy and the source share the same object.
            XmpData = jpeg2000Options.XmpData;
        }
        /// <summary>
        /// Gets and sets comments to be added to the resulting image. 
        /// Applicable to JP2 and JPT codecs.
        /// </summary>
        public string[] Comments
        {
            get
            {
                return _comments;
            }
            set
            {
                _comments = value;
            }
        }
        /// <summary>
        /// Gets or sets the codec to export the image to.
        /// </summary>
        public Jpeg2000Codec Codec
        {
            get { return _codec; }
            set { _codec = value; }
        }
        /// <summary>
        /// Gets and sets compression ratios to apply. The number of entries in array sets quality level,
        /// each value defines compression level for corresponding quality level. Every entry in array should
        /// be greater than 1 with <c>1</c> corresponding to lossless compression,
        /// For example, for two quality layers and 8 bits per channel it ratios will be [30, 1],
        /// which gives first quality with bit deph 2.4 bits per component and lossless encoding for the second,
        /// which gives 8 bits per channel. Non-lossless compression are disabled by default, so appropriate
        /// <see cref="Irreversible"/> option should be set to <c>true</c>
        /// </summary>
        public int[] CompressionRatios
        {
            get
            {
                return _ratios;
            }
            set
            {
                // The array is stored without copying or validation, so the caller's later edits
                // to it take effect. By the rule in the summary, [30, 1] gives 8/30, about 0.27
                // bits per component, then lossless.
                _ratios = value;
            }
        }
        /// <summary>
        /// Gets or sets value indicating whether it's allowed to change the resulting image lossy.
        /// </summary>
        public bool Irreversible
        {
            get { return _irreversible; }
            set { _irreversible = value; }
        }
    }
}
