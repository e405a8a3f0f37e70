namespace SelneNo.FileFormats.Emf.Emf.Records
{
    /// <summary>
    /// EMR_EXCLUDECLIPRECT record type
    /// Defines a new clipping region that consists of the existing clipping region minus the specified rectangle.
    /// </summary>
    [EmfRecordSignature("EMR_EXCLUDECLIPRECT")]
    public sealed class EmfExcludeClipRect : EmfClippingRecordType
    {
        /// <summary>
        /// Only the rectangle is stored. The result depends on the clipping region at playback, so
        /// record order matters.
        /// </summary>
        private Rectangle clip;

        public Rectangle Clip
        {
            get => this.clip;

            set => this.clip = value;
        }
    }
}
