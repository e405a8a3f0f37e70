/*
 * Object creation record holding a pen index, an EmfLogPenEx and a WmfDeviceIndependentBitmap. It
 * can be made new with the type fixed to EMR_EXTCREATEPEN or built from an existing EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;
    using SelneNo.FileFormats.Wmf.Objects;

    public sealed class EmfExtCreatePen : EmfObjectCreationRecordType
    {
        private int penIndex;
        private EmfLogPenEx logPen;
        private WmfDeviceIndependentBitmap bitmapBuffer;

        public EmfExtCreatePen(EmfRecord record) : base(record)
        {
        }

        public EmfExtCreatePen() : base(EmfRecordType.EMR_EXTCREATEPEN)
        {
        }

        public int IhPen
        {
            get
            {
                return this.penIndex;
            }
            set
            {
                this.penIndex = value;
            }
        }

        public EmfLogPenEx Elp
        {
            get
            {
                return this.logPen;
            }
            set
            {
                this.logPen = value;
            }
        }

        /// <summary>
        /// BitmapBuffer is set independently of Elp; this class neither requires nor checks that
        /// one is present when the other is.
        /// </summary>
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
