namespace Aspose.PSD
{
    /// <summary>
    /// Options for loading an image.
    /// </summary>
    public class LoadOptions
    {
        public LoadOptions()
        {
            this.UseIccProfileConversion = true;
        }

        /// <summary>
        /// Gets or sets how damaged data is recovered.
        /// </summary>
        public DataRecoveryMode DataRecoveryMode { get; set; }

        /// <summary>
        /// Gets or sets the color that fills recovered data.
        /// </summary>
        public Color DataBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether colors are converted through the embedded ICC profile (as with no options).
        /// </summary>
        public bool UseIccProfileConversion { get; set; }

        /// <summary>
        /// Gets or sets the size hint of the internal buffers.
        /// </summary>
        public int BufferSizeHint { get; set; }
    }
}
