using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    /// <summary>
    /// The EMFFormat class contains general information about extension data.
    /// </summary>
    public sealed class EmfFormat
        : EmfObject
    {
        /// <summary>
        /// An unsigned integer that identifies the extension format.
        /// </summary>
        private EmfFormatSignature signature;

        /// <summary>
        /// An unsigned integer that specifies the version number of the format.
        /// </summary>
        private int version;

        /// <summary>
        /// An unsigned integer that specifies the size, in bytes, of the extension data.
        /// </summary>
        private int sizeData;

        /// <summary>
        /// An unsigned integer that specifies the offset, in bytes, from the beginning of this structure to the extension data
        /// </summary>
        private int offData;

        /// <summary>
        /// Gets or sets <see cref="EmfFormatSignature"/>, an unsigned integer that identifies the extension format
        /// </summary>
        /// <value>The unsigned integer</value>
        public EmfFormatSignature Signature
        {
            get
            {
                return this.signature;
            }

            set
            {
                // Signature is an enum, so an identifier with no named EmfFormatSignature member
                // is kept as its raw number instead of being rejected.
                this.signature = value;
            }
        }
        /// <summary>
        /// Gets or sets <see cref="int"/>, an unsigned integer that specifies the version number of the format.
        /// </summary>
        public int Version
        {
            get
            {
                return this.version;
            }

            set
            {
                this.version = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, an unsigned integer that specifies the size, in bytes, of the extension data.
        /// </summary>
        public int SizeData
        {
            get
            {
                return this.sizeData;
            }

            set
            {
                // SizeData and OffData are signed ints although described as unsigned. A value
                // over 2147483647 would appear negative.
                this.sizeData = value;
            }
        }

        /// <summary>
        /// Gets or sets <see cref="int"/>, an unsigned integer that specifies the offset, in bytes, from the beginning of this structure to the EMR_COMMENT record of this extension.
        /// </summary>
        /// <value>An offset value</value>
        public int OffData
        {
            get
            {
                return this.offData;
            }

            set
            {
                // Nothing here ties OffData to SizeData. An offset plus a size that runs past the
                // record is stored as given.
                this.offData = value;
            }
        }
    }
}
