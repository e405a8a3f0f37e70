namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Arguments for manual masking.
    /// </summary>
    public class ManualMaskingArgs : IMaskingArgs
    {
        /// <summary>
        /// The path object is shared by reference and is not copied.
        /// </summary>
        private GraphicsPath mask;

        /// <summary>
        /// Gets or sets the mask.
        /// </summary>
        public GraphicsPath Mask
        {
            get { return this.mask; }
            set { this.mask = value; }
        }
    }
}
