/*
 * Object creation record for a pattern brush backed by a WmfDeviceIndependentBitmap, with a brush
 * index and an EmfDibColors usage value. It can be built new, with the type fixed to
 * EMR_CREATEDIBPATTERNBRUSHPT, or from an existing EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Wmf.Objects;

    public sealed class EmfCreateDibPatternBrushPt : EmfObjectCreationRecordType
    {
        private int brushIndex;
        private SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors usage;
        /// <summary>
        /// Usage and BitmapBuffer are independent fields; nothing here interprets the usage value
        /// or checks it against the bitmap.
        /// </summary>
        private WmfDeviceIndependentBitmap bitmapBuffer;

        public EmfCreateDibPatternBrushPt(EmfRecord source) : base(source)
        {
        }

        public EmfCreateDibPatternBrushPt() : base(EmfRecordType.EMR_CREATEDIBPATTERNBRUSHPT)
        {
        }

        public int IhBrush
        {
            get
            {
                return this.brushIndex;
            }
            set
            {
                this.brushIndex = value;
            }
        }

        public SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors Usage
        {
            get
            {
                return this.usage;
            }
            set
            {
                this.usage = value;
            }
        }

        public WmfDeviceIndependentBitmap BitmapBuffer
        {
            get
            {
                return this.bitmapBuffer;
            }
            set
            {
                this.bitmapBuffer = value;
            }
        }
    }
}
