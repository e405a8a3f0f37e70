namespace SelneNo.Masking.Options
{
    /// <summary>
    /// Represents manual masking arguments.
    /// </summary>
    public class ManualMaskingArgs : IMaskingArgs
    {
        /// <summary>
        /// The graphics path object represents manual selection.
        /// </summary>
        private GraphicsPath mask;

        /// <summary>
        /// Gets or sets the graphics path object represents manual selection.
        /// </summary>
        public GraphicsPath Mask { get { return this.mask; } set { this.mask = value; } }
    }
}
