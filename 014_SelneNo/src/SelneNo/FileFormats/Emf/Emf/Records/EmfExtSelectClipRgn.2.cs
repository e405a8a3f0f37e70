/*
 * Stores the fields of an EMF extended select-clip-region record: a region mode, the region data,
 * and a separate byte count for that data.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfExtSelectClipRgn : EmfClippingRecordType
    {
        /// <summary>
        /// Nothing in this class ties this count to RgnData, so code that replaces the region must
        /// update the size itself.
        /// </summary>
        private int rgnDataSize;

        private EmfRegionMode regionMode;

        private EmfRegionData rgnData;

        public EmfExtSelectClipRgn(EmfRecord source) : base(source)
        {
        }

        /// <summary>
        /// Creates an empty record typed EMR_EXTSELECTCLIPRGN, with every field left at its
        /// default.
        /// </summary>
        public EmfExtSelectClipRgn() : base(EmfRecordType.EMR_EXTSELECTCLIPRGN)
        {
        }

        public int RgnDataSize
        {
            get { return this.rgnDataSize; }
            set { this.rgnDataSize = value; }
        }

        public EmfRegionMode RegionMode
        {
            get { return this.regionMode; }
            set { this.regionMode = value; }
        }

        public EmfRegionData RgnData
        {
            get { return this.rgnData; }
            set { this.rgnData = value; }
        }
    }
}
