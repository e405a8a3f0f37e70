/*
 * Keeps a RAR archive's entries and their count in the base value store and lists the per-entry
 * properties; the root package fills it, sets the count, then calls CommitStore.
 */
namespace GalnoRas.Metadata.Formats.Archive
{
    using Common;
    using System.Collections.Generic;
    using Tagging;

    /// <summary>
    /// Provides access to properties of Rar Package
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class RarPackage : CustomPackage
    {
        internal RarPackage(RarFile[] files)
            : base(MetadataType.Rar)
        {
            // Null is rejected, so a null list is never stored; an empty array is accepted and
            // means no entries.
            Guard.ThrowIfNull(files, nameof(files));
            this.SetValue(nameof(this.Files), files);
        }

        /// <summary>
        /// Gets files stored in Rar.
        /// </summary>
        public RarFile[] Files => this.GetValue(nameof(this.Files)).ToArray<RarFile>();

        /// <summary>
        /// Gets total number of file entries in Rar.
        /// </summary>
        public ulong TotalEntries => (ulong)this.GetValue(nameof(this.TotalEntries)).ToStruct(0L);

        /// <summary>
        /// Stored as long and cast back by TotalEntries, so 3 round-trips as 3; if this is never
        /// called, TotalEntries reads 0.
        /// </summary>
        internal void SetTotalEntries(ulong totalEntries)
            => this.SetValue(nameof(this.TotalEntries), (long)totalEntries);

        /// <summary>
        /// Yields four read-only descriptors named after RarFile members: both sizes as measured
        /// integers, the time tagged as modified, and the name.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor(nameof(RarFile.CompressedSize), MetadataPropertyType.Integer, PropertyAccessLevels.Read,
                Tags.PropertyType.Measure);

            yield return new PropertyDescriptor(nameof(RarFile.UncompressedSize), MetadataPropertyType.Integer, PropertyAccessLevels.Read,
                Tags.PropertyType.Measure);

            yield return new PropertyDescriptor(nameof(RarFile.ModificationDateTime), MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Time.Modified);

            yield return new PropertyDescriptor(nameof(RarFile.Name), MetadataPropertyType.String, PropertyAccessLevels.Read);
        }
    }
}
