/*
 * Keeps a tar archive's entries and their count in the base value store and describes the two
 * per-entry properties a TarFile carries.
 */
namespace GalnoRas.Metadata.Formats.Archive
{
    using Common;
    using System.Collections.Generic;
    using Tagging;

    /// <summary>
    /// Provide access to properties for Tar Package
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TarPackage : CustomPackage
    {
        internal TarPackage(TarFile[] files)
            : base(MetadataType.Tar)
        {
            // A null array throws; an empty one is stored and stands for no entries.
            Guard.ThrowIfNull(files, nameof(files));
            this.SetValue(nameof(this.Files), files);
        }

        /// <summary>
        /// Gets files stored in Tar.
        /// </summary>
        public TarFile[] Files => this.GetValue(nameof(this.Files)).ToArray<TarFile>();

        /// <summary>
        /// Gets total number of file entries in Tar.
        /// </summary>
        public ulong TotalEntries => (ulong)this.GetValue(nameof(this.TotalEntries)).ToStruct(0L);

        /// <summary>
        /// Kept as long and read back as ulong by TotalEntries; if left unset, TotalEntries is 0.
        /// </summary>
        internal void SetTotalEntries(ulong totalEntries)
            => this.SetValue(nameof(this.TotalEntries), (long)totalEntries);

        /// <summary>
        /// Yields read-only descriptors for the size, tagged as a measure, and for the name.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor(nameof(TarFile.Size), MetadataPropertyType.Integer, PropertyAccessLevels.Read,
                Tags.PropertyType.Measure);

            yield return new PropertyDescriptor(nameof(TarFile.Name), MetadataPropertyType.String, PropertyAccessLevels.Read);
        }
    }
}
