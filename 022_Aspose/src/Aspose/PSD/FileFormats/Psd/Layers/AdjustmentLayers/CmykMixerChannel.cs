namespace Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers
{
    /// <summary>
    /// CMYK mixer channel model
    /// </summary>
    public class CmykMixerChannel : MixerChannel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CmykMixerChannel" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public CmykMixerChannel(byte[] data)
            : base(data)
        {
        }

        /// <summary>
        /// Get or set cyan
        /// </summary>
        public short Cyan
        {
            // Indices 0 to 3 pick cyan, magenta, yellow and black within the raw data, so this
            // order must match the stored layout.
            get { return GetShortByIndex(0); }
            // This setter applies no -100 to 100 limit of its own, unlike CmykCorrection.
            set { SetShortByIndex(0, value); }
        }

        /// <summary>
        /// Get or set magenta
        /// </summary>
        public short Magenta
        {
            get { return GetShortByIndex(1); }
            set { SetShortByIndex(1, value); }
        }

        /// <summary>
        /// Get or set yellow
        /// </summary>
        public short Yellow
        {
            get { return GetShortByIndex(2); }
            set { SetShortByIndex(2, value); }
        }

        /// <summary>
        /// Get or set black
        /// </summary>
        public short Black
        {
            get { return GetShortByIndex(3); }
            set { SetShortByIndex(3, value); }
        }
    }
}
