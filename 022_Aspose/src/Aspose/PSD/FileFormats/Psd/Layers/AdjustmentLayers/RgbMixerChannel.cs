namespace Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers
{
    /// <summary>
    /// Represents <see cref="AdjustmentLayer"/> channel mixer data.
    /// </summary>
    public class RgbMixerChannel : MixerChannel
    {
        /// <summary>
        /// Initializes a new instance of the RgbMixerChannel class.
        /// </summary>
        /// <param name="data">Data.</param>
        internal RgbMixerChannel(byte[] data) : base(data)
        {
        }

        /// <summary>
        /// Gets or sets current red channel-source slider value.
        /// Range is -200..   +200 percents
        /// </summary>
        public short Red
        {
            // Red is the short at slot 0 of the channel data. Green and Blue use slots 1 and 2 of
            // the same data.
            get { return this.GetShortByIndex(0); }
            set
            {
                // The guard runs before the write, so if it throws, the stored value stays as it
                // was.
                AccessGuard.Check(52122);
                // The value is stored as given. The range in the summary is not enforced here.
                this.SetShortByIndex(0, value);
            }
        }
        /// <summary>
        /// Gets or sets current green channel-source slider value.
        /// Range is -200..   +200 percents
        /// </summary>
        public short Green
        {
            get { return this.GetShortByIndex(1); }
            set
            {
                AccessGuard.Check(235263);
                this.SetShortByIndex(1, value);
            }
        }
        /// <summary>
        /// Gets or sets current blue channel-source slider value.
        /// Range is -200..   +200 percents
        /// </summary>
        public short Blue
        {
            get { return this.GetShortByIndex(2); }
            set
            {
                AccessGuard.Check(68663);
                this.SetShortByIndex(2, value);
            }
        }
    }
}
