using SelneNo.ImageMasking.Options;

namespace SelneNo.ImageMasking.Result
{
    /// <summary>
    /// Each result owns disposable state through its base class, so callers should dispose every
    /// result they receive.
    /// </summary>
    public abstract class MaskingResult : DisposableObject
    {
        /// <summary>
        /// The <see cref="MaskingOptions"/> object passed to the ImageMasking class.
        /// </summary>
        protected readonly MaskingOptions MaskingOptions;

        /// <summary>
        /// The number of the current object in the output
        /// </summary>
        private readonly int m_objectNumber;

        /// <summary>
        /// Number of the current object in the output
        /// </summary>
        public int ObjectNumber
        {
            // Fixed at construction; MaskingOptions.BackgroundObjectNumber names the value used
            // for background.
            get { return m_objectNumber; }
        }

        /// <summary>
        /// Abstract; how the image is built depends on the derived result.
        /// </summary>
        public abstract Image GetImage();

        /// <summary>
        /// Masking result base class constructor
        /// </summary>
        /// <param name="maskingOptions">The <see cref="MaskingOptions" /> object passed to the
        /// ImageMasking class.</param>
        /// <param name="objectNumber">The number of the current object in the output</param>
        protected MaskingResult(MaskingOptions maskingOptions, int objectNumber)
        {
            // Stored by reference, so later changes to the options object are visible to this
            // result.
            MaskingOptions = maskingOptions;
            m_objectNumber = objectNumber;
        }
    }
}
