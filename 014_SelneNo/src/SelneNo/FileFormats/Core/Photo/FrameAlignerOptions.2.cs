namespace SelneNo.FileFormats.Core.Photo
{
    /// <summary>
    /// Provides processing options for image alignment.
    /// </summary>
    public class FrameAlignerOptions
    {
        private int standardImageIndex;

        /// <summary>
        /// Defaults match the fallbacks that FrameAligner.Process uses when options is null.
        /// </summary>
        private float threshold = 0.3f;

        /// <summary>
        /// Each axis is searched from -(MaxOffset-1) to MaxOffset-1 pixels, so the work grows with
        /// its square.
        /// </summary>
        private int maxOffset = 20;

        /// <summary>
        /// When false, offsets are still computed but the images are left unshifted.
        /// </summary>
        private bool modifyImages = true;

        /// <summary>
        /// Gets or sets the index of the standard image.
        /// </summary>
        public int StandardImageIndex
        {
            get { return standardImageIndex; }
            set { standardImageIndex = value; }
        }

        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        public float Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }

        /// <summary>
        /// Gets or sets the maximum offset.
        /// </summary>
        public int MaxOffset
        {
            get { return maxOffset; }
            set { maxOffset = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to modify input images.
        /// </summary>
        public bool ModifyImages
        {
            get { return modifyImages; }
            set { modifyImages = value; }
        }
    }
}
