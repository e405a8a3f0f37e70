/*
 * Holds archive-level zip metadata in string-keyed property storage. The file array is fixed at
 * construction, the comment can be read and written, and the entry total is set internally.
 * Getters convert stored values back and fall back to defaults when unset, so TotalEntries is 0
 * until SetTotalEntries runs. FetchKnownPropertyDescriptors declares the access level and tags for
 * known property names.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Archive
{
    /// <summary>
    /// Root metadata package class to operate with zip files root container.
    /// </summary>
    /// <seealso cref="CustomPackage" />
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class ZipPackage : CustomPackage
    {
        internal ZipPackage(ZipFile[] files) : base(MetadataType.Zip)
        {
            // A null array is rejected, but an empty array is accepted and stored as is.
            Guard.ThrowIfNull(files, "files");

            SetValue("Files", files);
        }

        /// <summary>
        /// Gets or sets a zip-file comment.
        /// </summary>
        public string Comment
        {
            get { return GetValue("Comment").ToClass<string>(); }
            set { SetValue("Comment", value); }
        }

        /// <summary>
        /// Gets the zip files in zip archive instance.
        /// </summary>
        public ZipFile[] Files { get { return GetValue("Files").ToArray<ZipFile>(); } }

        /// <summary>
        /// Gets a total number of entries.
        /// </summary>
        public ulong TotalEntries { get { return (ulong)GetValue("TotalEntries").ToStruct<long>(0); } }

        internal void SetTotalEntries(ulong totalEntries)
        {
            // The total is stored as a long and cast back to ulong by TotalEntries; in unchecked
            // arithmetic that round trip restores the original bits.
            SetValue("TotalEntries", (long)totalEntries);
        }

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Comment, the two sizes and the modification time get full access, each tagged with
            // its semantic category.
            yield return new PropertyDescriptor("Comment", MetadataPropertyType.String, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Content.Comment });
            yield return new PropertyDescriptor("CompressedSize", MetadataPropertyType.Integer, PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Measure });
            yield return new PropertyDescriptor("UncompressedSize", MetadataPropertyType.Integer, PropertyAccessLevels.Full, new PropertyTag[] { Tags.PropertyType.Measure });
            yield return new PropertyDescriptor("ModificationDateTime", MetadataPropertyType.DateTime, PropertyAccessLevels.Full, new PropertyTag[] { Tags.Time.Modified });

            // Name is declared read-only and carries an empty tag array.
            yield return new PropertyDescriptor("Name", MetadataPropertyType.String, PropertyAccessLevels.Read, new PropertyTag[0]);
        }
    }
}
