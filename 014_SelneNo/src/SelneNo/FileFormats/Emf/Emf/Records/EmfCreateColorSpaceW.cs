/*
 * Holds a wide color-space creation record: an object index, the logical color space, flags, a
 * byte count and a raw data buffer.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Wmf.Objects;

    /// <summary>
    /// EMR_CREATECOLORSPACEW record
    /// This record defines a logical color space.
    /// </summary>
    [EmfRecordSignature("EMR_CREATECOLORSPACEW")]
    public sealed class EmfCreateColorSpaceW : EmfObjectCreationRecordType
    {
        /// <summary>
        /// Object-table index that later records use to reach this color space.
        /// </summary>
        private int ihCS;
        private WmfLogColorSpaceW lcs;
        /// <summary>
        /// Kept as a plain integer, not an enum.
        /// </summary>
        private int dwFlags;
        /// <summary>
        /// Stored independently of Data, and nothing here checks that it equals Data's length.
        /// </summary>
        private int cbData;
        /// <summary>
        /// Raw bytes kept uninterpreted.
        /// </summary>
        private byte[] data;

        public int IhCS
        {
            get => this.ihCS;
            set => this.ihCS = value;
        }

        public WmfLogColorSpaceW Lcs
        {
            get => this.lcs;
            set => this.lcs = value;
        }

        public int DwFlags
        {
            get => this.dwFlags;
            set => this.dwFlags = value;
        }

        public int CbData
        {
            get => this.cbData;
            set => this.cbData = value;
        }

        public byte[] Data
        {
            get => this.data;
            set => this.data = value;
        }
    }
}
