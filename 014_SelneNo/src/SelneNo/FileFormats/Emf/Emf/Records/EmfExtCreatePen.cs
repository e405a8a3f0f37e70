namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Objects;
    using SelneNo.FileFormats.Wmf.Objects;

    /// <summary>
    /// EMF EMR_EXTCREATEPEN record type
    /// The EMR_EXTCREATEPEN record type
    /// Defines a logical pen that has specified line type, width, and brush attributes for the EMF playback device.
    /// </summary>
    [EmfRecordSignature("EMR_EXTCREATEPEN")]
    public sealed class EmfExtCreatePen : EmfObjectCreationRecordType
    {
        /// <summary>
        /// Object table index for the pen, which EmfDeleteObject.ObjectHandle refers to.
        /// </summary>
        private int ihPen;
        private EmfLogPenEx elp;
        /// <summary>
        /// Stored apart from Elp, and nothing here checks it against the brush style in Elp. Its
        /// size and colors are not validated in this class either.
        /// </summary>
        private WmfDeviceIndependentBitmap bitmapBuffer;

        public int IhPen
        {
            get => this.ihPen;

            set => this.ihPen = value;
        }

        public EmfLogPenEx Elp
        {
            get => this.elp;

            set => this.elp = value;
        }

        public WmfDeviceIndependentBitmap BitmapBuffer
        {
            get => this.bitmapBuffer;

            set => this.bitmapBuffer = value;
        }
    }
}
