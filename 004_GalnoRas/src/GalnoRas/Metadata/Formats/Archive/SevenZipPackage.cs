/*
 * Keeps a 7z archive's entries and their count in the base value store and describes the per-entry
 * properties; SevenZipRootPackage builds it, sets the count and then calls CommitStore.
 */
namespace GalnoRas.Metadata.Formats.Archive
{
    using Common;
    using System.Collections.Generic;
    using Tagging;

    /// <summary>
    /// Provides access to properties of Seven Zip Package
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class SevenZipPackage : CustomPackage
    {
        internal SevenZipPackage(SevenZipFile[] files)
            : base(MetadataType.SevenZip)
        {
            // Throws on a null array so the stored list is never null; an empty array is valid and
            // means an archive with no entries.
            Guard.ThrowIfNull(files, nameof(files));
            this.SetValue(nameof(this.Files), files);
        }

        /// <summary>
        /// Gets files stored in Seven Zip.
        /// </summary>
        public SevenZipFile[] Files => this.GetValue(nameof(this.Files)).ToArray<SevenZipFile>();

        /// <summary>
        /// Gets total number of file entries in Seven Zip.
        /// </summary>
        public ulong TotalEntries => (ulong)this.GetValue(nameof(this.TotalEntries)).ToStruct(0L);

        /// <summary>
        /// The count goes in as long and TotalEntries casts it back to ulong, so 5 reads back as 5;
        /// without this call TotalEntries returns the default 0.
        /// </summary>
        internal void SetTotalEntries(ulong totalEntries)
            => this.SetValue(nameof(this.TotalEntries), (long)totalEntries);

        /// <summary>
        /// Describes the four SevenZipFile members as read-only; the sizes carry the measure tag
        /// and the modification time the modified tag.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor(nameof(SevenZipFile.CompressedSize), MetadataPropertyType.Integer, PropertyAccessLevels.Read,
                Tags.PropertyType.Measure);

            yield return new PropertyDescriptor(nameof(SevenZipFile.UncompressedSize), MetadataPropertyType.Integer, PropertyAccessLevels.Read,
                Tags.PropertyType.Measure);

            yield return new PropertyDescriptor(nameof(SevenZipFile.ModificationDateTime), MetadataPropertyType.DateTime, PropertyAccessLevels.Read,
                Tags.Time.Modified);

            yield return new PropertyDescriptor(nameof(SevenZipFile.Name), MetadataPropertyType.String, PropertyAccessLevels.Read);
        }
    }
}
