namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Objects;

    /// <summary>
    /// The EMR_CREATEPEN record type
    /// Defines a logical pen that the EMF playback device uses to draw lines and curve outlines.
    /// </summary>
    [EmfRecordSignature("EMR_CREATEPEN")]
    public sealed class EmfCreatePen : EmfObjectCreationRecordType
    {
        /// <summary>
        /// Object table index for the pen. EmfDeleteObject.ObjectHandle refers to it by this same
        /// index.
        /// </summary>
        private int ihPen;
        private EmfLogPen logPen;

        public int IhPen
        {
            get => this.ihPen;

            set => this.ihPen = value;
        }

        public EmfLogPen LogPen
        {
            get => this.logPen;

            set => this.logPen = value;
        }
    }
}
