namespace SelneNo.ImageOptions
{
    /// <summary>
    /// Represents class for setting options of creating or saving WebP image.  .
    /// </summary>
    [Configuration(FormatKind.Options)]
    public class WebPOptions : ImageOptionsBase
    {
        private bool lossless;
        private float quality;
        private ushort animLoopCount;
        private uint animBackgroundColor;
        private byte[] payload;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebPOptions"/> class.
        /// </summary>
        [DefaultConstructor]
        public WebPOptions()
        {
        }
                
        [Serialized]
        public bool Lossless
        {
            get { return lossless; }
            set { lossless = value; }
        }

        [Serialized]
        public float Quality
        {
            get { return quality; }
            set { quality = value; }
        }

        [Serialized]
        public ushort AnimLoopCount
        {
            get { return animLoopCount; }
            set { animLoopCount = value; }
        }

        [Serialized]
        public uint AnimBackgroundColor
        {
            get { return animBackgroundColor; }
            set { animBackgroundColor = value; }
        }

        /// <summary>
        /// Gets the length of the <see cref="Payload"/>, or zero when it is not set.
        /// </summary>
        /// <returns>
        /// The length of the <see cref="Payload"/>, or zero when it is not set.
        /// </returns>
        internal int GetPayloadLength() => Payload?.Length ?? 0;

        [Serialized]
        internal byte[] Payload
        {
            get { return payload; }
            set { payload = value; }
        }

        /// <summary>
        /// Pushes these options and the image metadata into the file info.
        /// </summary>
        internal void WriteTo(WebpFileInfo fileInfo)
        {
            WebPOptions options = this;
            // The cast to short wraps loop counts above 32767 to negative values.
            fileInfo.SetAnimLoopCount((short)options.AnimLoopCount);
            // AnimBackgroundColor is passed unchanged to SetFrameOffsetY; the uint-to-int cast
            // wraps values above int.MaxValue.
            fileInfo.SetFrameOffsetY((int)options.AnimBackgroundColor);
            // A null Payload is passed through as is; GetPayloadLength reports zero for it.
            fileInfo.SetRawPayload(options.Payload);
            fileInfo.SetLossless(options.Lossless);
            fileInfo.SetQuality(options.Quality);

            ImageMetadataHelper.CopyMetadata(this, fileInfo);
        }        
    }
}
