/*
 * Object creation record holding a color space index, a WmfLogColorSpaceW, a flags value and a
 * byte block with a separate size. All members are plain stored values, and the record is built
 * only from an existing EmfRecord.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Wmf.Objects;

    public sealed class EmfCreateColorSpaceW : EmfObjectCreationRecordType
    {
        private int colorSpaceIndex;
        private WmfLogColorSpaceW logColorSpace;
        private int flags;
        private int dataSize;
        private byte[] data;

        public EmfCreateColorSpaceW(EmfRecord source) : base(source)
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

        public WmfLogColorSpaceW Lcs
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

        public int DwFlags
        {
            get
            {
                return this.flags;
            }
            set
            {
                this.flags = value;
            }
        }

        /// <summary>
        /// CbData is not tied to Data: setting one leaves the other unchanged, and nothing compares
        /// it with Data.Length, unlike EmfColorMatchToTargetW, which validates its sizes.
        /// </summary>
        public int CbData
        {
            get
            {
                return this.dataSize;
            }
            set
            {
                this.dataSize = value;
            }
        }

        public byte[] Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
            }
        }
    }
}
