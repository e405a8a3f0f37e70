namespace SelneNo.ImageOptions
{
    using SelneNo.FileFormats.Jpeg2000;

    /// <summary>
    /// Presents options for JPEG 2000 image processing.
    /// </summary>
    public class Jpeg2000Options : ImageOptionsBase
    {
        Jpeg2000Codec codec;
        bool irreversible;

        string[] comments;

        /// <summary>
        /// Compression ratios.
        /// </summary>
        int[] compressionRatios;

        /// <summary>
        /// Initializes a new instance of the <see cref="Jpeg2000Options"/> class.
        /// </summary>
        /// <param name="jpeg2000Options">The jpeg2000 options.</param>
        public Jpeg2000Options(Jpeg2000Options jpeg2000Options)
            : base(jpeg2000Options)
        {
            if (jpeg2000Options.Comments != null)
            {
                // The comment array is copied entry by entry, so later changes to the source array
                // do not reach this instance.
                var comments = new string[jpeg2000Options.Comments.Length];
                for (int i = 0; i < jpeg2000Options.Comments.Length; i++)
                {
                    comments[i] = jpeg2000Options.Comments[i];
                }

                this.Comments = comments;
            }

            // Codec and XmpData are assigned directly from the source.
            this.codec = jpeg2000Options.codec;
            this.XmpData = jpeg2000Options.XmpData;
            this.irreversible = jpeg2000Options.irreversible;
            this.compressionRatios = jpeg2000Options.compressionRatios;
        }

        /// <summary>
        /// Gets or sets an array of comments to be embeded in an encoded image.
        /// </summary>
        public string[] Comments
        {
            get
            {
                // Returns the stored array itself, so changes the caller makes to it affect these
                // options.
                return this.comments;
            }

            set
            {
                this.comments = value;
            }
        }

        /// <summary>
        /// Gets or sets the codec.
        /// </summary>
        public Jpeg2000Codec Codec
        {
            get
            {
                return this.codec;
            }

            set
            {
                this.codec = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the compression ratios.
        /// </summary>
        public int[] CompressionRatios
        {
            get
            {
                return this.compressionRatios;
            }

            set
            {
                // The array is stored as given, not copied, so later changes by the caller are
                // seen here.
                this.compressionRatios = value;
            }
        }

        /// <summary>
        /// Gets or sets whether irreversible or not.
        /// </summary>
        public bool Irreversible
        {
            get
            {
                return this.irreversible;
            }

            set
            {
                this.irreversible = value;
            }
        }
    }
}
