namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    /// <summary>
    /// Represents an effect that adjusts the highlight, midtone and shadow of an image.
    /// </summary>
    public sealed class EmfPlusLevelsEffect : EmfPlusImageEffectsObjectType
    {
        /// <summary>
        /// Adjusts the lightest areas of the image.
        /// </summary>
        private int highlight;
        /// <summary>
        /// Adjusts the middle tones of the image, without changing the blacks or whites
        /// </summary>
        private int midTone;
        /// <summary>
        /// Adjusts the darkest areas of the image.
        /// </summary>
        private int shadow;
        /// <summary>
        /// Gets or sets the highlight.
        /// </summary>
        /// <value>The highlight.</value>
        public int Highlight
        {
            // All three levels are stored as given with no clamping, so out-of-range values pass
            // through to whatever consumes the effect.
            get
            {
                return this.highlight;
            }
            set
            {
                this.highlight = value;
            }
        }
        /// <summary>
        /// Gets or sets the mid tone.
        /// </summary>
        /// <value>The mid tone.</value>
        public int MidTone
        {
            // Independent of Highlight and Shadow; no ordering among the three is checked here.
            get
            {
                return this.midTone;
            }
            set
            {
                this.midTone = value;
            }
        }
        /// <summary>
        /// Gets or sets the shadow.
        /// </summary>
        /// <value>The shadow.</value>
        public int Shadow
        {
            get
            {
                return this.shadow;
            }
            set
            {
                this.shadow = value;
            }
        }
    }
}
