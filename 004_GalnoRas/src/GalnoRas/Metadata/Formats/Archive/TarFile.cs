namespace GalnoRas.Metadata.Formats.Archive
{
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Provides access to file in Tar package
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TarFile : CustomPackage
    {
        internal TarFile(string name, ulong size)
            : base(MetadataType.Tar)
        {
            this.SetValue(nameof(this.Name), name);
            // Stored as long. A size above long.MaxValue becomes negative here but is returned
            // unchanged by the ulong getter.
            this.SetValue(nameof(this.Size), (long)size);
        }

        /// <summary>
        /// Gets size of file in bytes.
        /// </summary>
        public ulong Size => (ulong)this.GetValue(nameof(this.Size)).ToStruct(0L);

        /// <summary>
        /// Gets file name.
        /// </summary>
        public string Name => this.GetValue(nameof(this.Name)).ToClass<string>();
    }
}
