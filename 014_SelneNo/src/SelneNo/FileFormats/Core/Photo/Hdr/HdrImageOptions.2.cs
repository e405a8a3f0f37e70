namespace SelneNo.FileFormats.Core.Photo.Hdr
{
    /// <summary>
    /// Provides options for HDR image creation.
    /// </summary>
    public class HdrImageOptions
    {
        /// <summary>
        /// Zero values are allowed; a SampleCount of 0 makes the processor choose a count from the
        /// image size.
        /// </summary>
        private int smoothFactor;
        private int sampleCount;
        /// <summary>
        /// Alignment uses default FrameAligner options and replaces shifted images in the caller's
        /// array.
        /// </summary>
        private bool alignImages;

        /// <summary>
        /// Gets or sets the smooth factor.
        /// </summary>
        public int SmoothFactor
        {
            get { return smoothFactor; }
            set { smoothFactor = value; }
        }

        /// <summary>
        /// Gets or sets the sample count.
        /// </summary>
        public int SampleCount
        {
            get { return sampleCount; }
            set { sampleCount = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to align images inside the processing.
        /// </summary>
        public bool AlignImages
        {
            get { return alignImages; }
            set { alignImages = value; }
        }
    }
}
