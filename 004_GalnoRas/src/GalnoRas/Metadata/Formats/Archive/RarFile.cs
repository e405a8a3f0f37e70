namespace GalnoRas.Metadata.Formats.Archive
{
    using System;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Provides access to file in Rar package
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class RarFile : CustomPackage
    {
        /// <summary>
        /// Sizes are stored as long and read back as ulong. In the default unchecked context, a
        /// value above long.MaxValue turns negative in the store but comes back unchanged through
        /// the getters.
        /// </summary>
        internal RarFile(string name, ulong compressedSize, ulong uncompressedSize, DateTime modificationDateTime)
            : base(MetadataType.Rar)
        {
            this.SetValue(nameof(this.Name), name);
            this.SetValue(nameof(this.CompressedSize), (long)compressedSize);
            this.SetValue(nameof(this.UncompressedSize), (long)uncompressedSize);
            // A missing time reads back as DateTime.MinValue, the fallback the getter passes.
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
        public DateTime ModificationDateTime => this.GetValue(nameof(this.ModificationDateTime)).ToStruct(DateTime.MinValue);
    }
}
