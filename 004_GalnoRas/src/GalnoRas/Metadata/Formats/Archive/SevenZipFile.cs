namespace GalnoRas.Metadata.Formats.Archive
{
    using System;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Provides access to file in Seven Zip package
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class SevenZipFile : CustomPackage
    {
        internal SevenZipFile(string name, ulong compressedSize, ulong uncompressedSize, DateTime modificationDateTime)
            : base(MetadataType.SevenZip)
        {
            this.SetValue(nameof(this.Name), name);
            // Sizes are kept as long. A ulong above long.MaxValue becomes negative here in the
            // default unchecked context, and the ulong getters turn it back into the same value.
            this.SetValue(nameof(this.CompressedSize), (long)compressedSize);
            this.SetValue(nameof(this.UncompressedSize), (long)uncompressedSize);
            // If no time is stored, the getter returns DateTime.MinValue.
            this.SetValue(nameof(this.ModificationDateTime), modificationDateTime);
        }
        /// <summary>
        /// Gets size of compressed data.
        /// </summary>
        public ulong CompressedSize => (ulong)this.GetValue(nameof(this.CompressedSize)).ToStruct(0L);

        /// <summary>
        /// Gets size of uncompressed data.
        /// </summary>
        public ulong UncompressedSize => (ulong)this.GetValue(nameof(this.UncompressedSize)).ToStruct(0L);

        /// <summary>
        /// Gets file name.
        /// </summary>
        public string Name => this.GetValue(nameof(this.Name)).ToClass<string>();

        /// <summary>
        /// Gets modification date and time.
        /// </summary>
        public DateTime ModificationDateTime => this.GetValue(nameof(this.ModificationDateTime)).ToStruct(DateTime.MinValue);    }
}
