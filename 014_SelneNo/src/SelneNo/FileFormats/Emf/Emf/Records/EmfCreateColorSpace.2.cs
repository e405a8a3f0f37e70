/*
 * Object creation record holding a color space index and a WmfLogColorSpace from the WMF object
 * types. It has only a constructor from an existing EmfRecord, so it cannot be built from a bare
 * record type.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Wmf.Objects;

    public sealed class EmfCreateColorSpace : EmfObjectCreationRecordType
    {
        private int colorSpaceIndex;
        private WmfLogColorSpace logColorSpace;

        public EmfCreateColorSpace(EmfRecord source) : base(source)
        {
        }

        public int IhCS
        {
            get
            {
                return this.colorSpaceIndex;
            }
            set
            {
                this.colorSpaceIndex = value;
            }
        }

        public WmfLogColorSpace Lcs
        {
            get
            {
                return this.logColorSpace;
            }
            set
            {
                this.logColorSpace = value;
            }
        }
    }
}
