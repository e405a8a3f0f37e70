using System.IO;

/// <summary>
/// Writes metadata entries.
/// </summary>
internal sealed class MetadataEntryWriter : EntryWriterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="MetadataEntryWriter"/> class.
    /// </summary>
    public MetadataEntryWriter()
    {
    }

    /// <summary>
    /// Writes a metadata entry into the specified binary writer.
    /// </summary>
    /// <param name="entry">The entry to write.</param>
    /// <param name="writer">The writer to write to.</param>
    internal override bool WriteMetadataEntry(ReadContext entry, BinaryWriter writer)
    {
        // The entry header has to come before the body, and the method always reports success.
        EntryWriterBase.WriteEntryHeader(entry, writer);
        MetadataEntry hItem = (MetadataEntry)(object)entry;
        // A new writer is created for each call, so no state carries over between entries.
        new CountedArrayWriter().WriteHeader(writer, hItem.GetHeader());
        return true;
    }
}
