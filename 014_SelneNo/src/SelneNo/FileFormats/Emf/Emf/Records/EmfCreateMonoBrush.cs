/*
 * Holds a monochrome brush creation record: an object index, a color-usage value and the bitmap
 * that forms the brush pattern.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Wmf.Objects;

    /// <summary>
    ///  EMR_CREATEMONOBRUSH record type
    /// </summary>
    [EmfRecordSignature("EMR_CREATEMONOBRUSH")]
    public sealed class EmfCreateMonoBrush : EmfObjectCreationRecordType
    {
        /// <summary>
        /// Object-table index the brush is stored under.
        /// </summary>
        private int ihBrush;
        /// <summary>
        /// Tells whether the bitmap's color table holds RGB values or palette indexes.
        /// </summary>
        private EmfDibColors usage;
        /// <summary>
        /// Parsed bitmap that supplies the pattern.
        /// </summary>
        private WmfDeviceIndependentBitmap bitmapBuffer;

        public int IhBrush
        {
            get => this.ihBrush;

            set => this.ihBrush = value;
        }

        public EmfDibColors Usage
        {
            get => this.usage;

            set => this.usage = value;
        }

        public WmfDeviceIndependentBitmap BitmapBuffer
        {
            get => this.bitmapBuffer;

            set => this.bitmapBuffer = value;
        }
    }
}
