using GalnoRas.Metadata.Common;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Provides a single image resource block in Photoshop documents.
    /// </summary>
    [ComVisible(false)]
    public sealed class ImageResourceBlock : CustomPackage
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long blockOffset;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int packagedMembersCount;

        /// <summary>
        /// The header size comes from the caller and is kept as given; GetTotalSize uses it.
        /// </summary>
        internal ImageResourceBlock(string signature, ImageResourceID id, string name, byte[] data, long blockOffset, int corePackagedMembersCount)
            : base(Common.MetadataType.ImageResourceBlock)
        {
            // Data must not be null because every size calculation reads Data.Length.
            Guard.ThrowIfNull(data, "data");

            SetSignature(signature);
            SetId(id);
            SetData(data);
            SetBlockOffset(blockOffset);
            SetPackagedMembersCount(corePackagedMembersCount);

            SetName(name);
        }

        #region Properties

        /// <summary>
        /// Gets signature of the Image resource block.
        /// Should be always '8BIM'.
        /// </summary>
        public string Signature
        {
            get { return GetValue(nameof(Signature)).ToClass<string>(); }
        }

        private void SetSignature(string value)
        {
            this.SetValue(nameof(Signature), value);
        }

        /// <summary>
        /// Gets the image resource ID.
        /// </summary>
        public ImageResourceID ID
        {
            // Stored as an int; 0 is returned when no value is present.
            get { return (ImageResourceID)GetValue("Id").ToStruct<int>(0); }
        }

        private void SetId(ImageResourceID value)
        {
            this.SetValue("Id", (int)value);
        }

        /// <summary>
        /// Gets the Image resource name.
        /// A pascal string, padded to make the size even (a null name consists of two bytes of 0).
        /// </summary>
        /// <value>The image resource name.</value>
        public string Name
        {
            get { return GetValue(nameof(Name)).ToClass<string>(); }
        }

        private void SetName(string value)
        {
            this.SetValue(nameof(Name), value);
        }

        /// <summary>
        /// Gets the data of the Image resource block.
        /// </summary>
        /// <value>The data.</value>
        public byte[] Data
        {
            get { return GetValue(nameof(Data)).ToArray<byte>(); }
        }

        private void SetData(byte[] value)
        {
            this.SetValue(nameof(Data), value);
        }

        internal long GetOffset()
        {
            return blockOffset;
        }

        private void SetBlockOffset(long value)
        {
            blockOffset = value;
        }

        /// <summary>
        /// Resource data is padded to an even length, so odd-length data needs one extra byte.
        /// </summary>
        internal bool HasPadding()
        {
            return Data.Length % 2 != 0;
        }

        /// <summary>
        /// For example, 5 data bytes occupy 6 bytes in the file, while 6 stay 6.
        /// </summary>
        internal int GetPaddedDataLength()
        {
            if (HasPadding())
            {
                return Data.Length + 1;
            }
            return Data.Length;
        }

        internal int GetHeaderSize()
        {
            return packagedMembersCount;
        }

        private void SetPackagedMembersCount(int value)
        {
            packagedMembersCount = value;
        }

        /// <summary>
        /// Bytes the block occupies in the file. For example, a 12-byte header with 5 data bytes
        /// gives 12 + 6 = 18.
        /// </summary>
        internal int GetTotalSize()
        {
            int offset = GetPaddedDataLength();
            int headerOffset = GetHeaderSize();
            return offset + headerOffset;
        }
        #endregion
    }
}
