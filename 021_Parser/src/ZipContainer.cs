using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Zip;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Handles zip container files.
/// </summary>
internal sealed class ZipContainer : ContainerReader
{
    /// <summary>
    /// Initializes new instance of the ZipContainer class with the specified stream.
    /// </summary>
    /// <param name="stream">Stream with container.</param>
    /// <param name="loadOptions">Load options.</param>
    /// <param name="counter">Counter passed to the base reader.</param>
    public ZipContainer(Stream stream, LoadOptions loadOptions, ByteCounter counter)
        : base(counter)
    {
        // Rewind first, because earlier format detection may have left the stream partway through
        // and the archive is read from the start.
        stream.Position = 0;
        // Null options and an empty password both open the archive without decryption options.
        if (loadOptions == null || string.IsNullOrEmpty(loadOptions.Password))
        {
            this.archive = new Aspose.Zip.Archive(StreamHelpers.NormalizeStream(stream));
        }
        else
        {
            this.archive = new Aspose.Zip.Archive(StreamHelpers.NormalizeStream(stream), new ArchiveLoadOptions() { DecryptionPassword = loadOptions.Password });
        }

        Singleton<Utf8Encoder>.GetInstance().CompareEncoded<Aspose.Zip.Archive>(archive, true, string.Empty);
    }

    /// <summary>
    /// Archive entries.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, Aspose.Zip.ArchiveEntry> entries = new System.Collections.Generic.Dictionary<string, Aspose.Zip.ArchiveEntry>();

    /// <summary>
    /// Zip archive.
    /// </summary>
    private Aspose.Zip.Archive archive;

    /// <summary>
    /// Checks if specified stream contains an encrypted archive.
    /// </summary>
    /// <param name="stream">Stream to check.</param>
    /// <returns>Returns true if the first entry of the archive is encrypted; otherwise, false.</returns>
    public static bool IsEncryptedArchive(Stream stream)
    {
        // Only IOException is treated as "not encrypted"; any other exception reaches the caller.
        // The stream is not rewound here.
        try
        {
            using (var archive = new Aspose.Zip.Archive(StreamHelpers.NormalizeStream(stream)))
            {
                // Only the first entry is checked, so an archive with no entries counts as not
                // encrypted.
                return archive.Entries.Count > 0 && archive.Entries[0] is Aspose.Zip.ArchiveEntryEncrypted;
            }
        }
        catch (System.IO.IOException)
        {
            return false;
        }
    }

    /// <summary>
    /// Releases resources used by the specified instance.
    /// </summary>
    /// <param name="disposing">
    /// Indicates whether it should release managed and unmanaged resources (true) or only unmanaged (false).
    /// </param>
    protected override void Release(bool disposing)
    {
        // Setting the field to null after disposing makes any later Release call do nothing.
        if (disposing && archive != null)
        {
            this.archive.Dispose();
            this.archive = null;
        }
    }

    /// <summary>
    /// Gets the files within the container.
    /// </summary>
    /// <returns>List of found inner files.</returns>
    protected override IList<ContainerItem> LoadItems()
    {
        Aspose.Zip.ArchiveEntry entry;
        List<ContainerItem> items = new List<ContainerItem>();
        // Cleared so that loading again rebuilds the lookup without entries left over from an
        // earlier pass.
        this.entries.Clear();
        foreach (Aspose.Zip.ArchiveEntry zipEntry in this.archive.Entries)
        {
            entry = zipEntry;
            if (entry.IsDirectory)
            {
                // Skip directories
                continue;
            }

            List<MetadataItem> metadataItems = new List<MetadataItem>();
            // An entry whose date part equals DateTime.MinValue gets no modification-time metadata
            // item.
            if (entry.ModificationTime.Date != DateTime.MinValue)
            {
                metadataItems.Add(new MetadataItem(ResourceStrings.azv(844097817), entry.ModificationTime.ToString(System.Globalization.CultureInfo.CurrentCulture)));
            }

            // The uncompressed size is capped at long.MaxValue before the cast to long.
            var item = new ContainerItem(this, entry.Name, (long)Math.Min(long.MaxValue, entry.UncompressedSize), metadataItems);
            items.Add(item);
            // Paths are stored upper-cased with the invariant culture, so two names that differ
            // only in case share one key and the later entry wins.
            string path = item.FilePath.ToUpperInvariant();
            entries[path] = entry;
        }
        return new System.Collections.ObjectModel.ReadOnlyCollection<ContainerItem>(items);
    }

    /// <summary>
    /// Gets single inner file.
    /// </summary>
    /// <param name="filePath">Relative or full file path.</param>
    /// <returns>Returns inner file stream.</returns>
    protected override System.IO.Stream OpenItemStream(string filePath)
    {
        // The path must match a key stored by LoadItems in its upper-cased form, so LoadItems has
        // to run first. A key that is not found throws KeyNotFoundException.
        return entries[filePath].Open();
    }
}
