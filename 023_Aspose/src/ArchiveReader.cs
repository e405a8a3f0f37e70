using System;
using System.IO;

/// <summary>
/// Reads a container whose first entry holds a directory of further entries.
/// </summary>
internal sealed class ArchiveReader : StreamOwner
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ArchiveReader"/> class.
    /// </summary>
    ///
    /// <param name="stream">
    /// The stream to read.
    /// </param>
    internal ArchiveReader(Stream stream)
        : base(stream)
    {
    }

    /// <summary>
    /// Reads the first entry, then each further entry listed in its directory.
    /// </summary>
    /// <returns>The image file holding the entries read.</returns>
    internal override ImageFile ReadImage()
    {
        // The same context object acts as the image file, the metadata list and the entry tracker
        // that is returned.
        ActionContext context = new ActionContext();
        ((ImageFile)context).GetMetadata().Clear();
        context.SetItemTable(new ItemTable());

        ReadContext entry = new ReadContext(context);
        EntryParser parser = new EntryParser();

        // Read the first entry.
        StreamLoaderBase.ReadHeader(entry, GetStream());
        parser.Read(ref entry, GetStream());

        // Have we read any images?
        if (((ResourceEntry)(object)entry).GetHeader().HasImages())
        {
            // Save a reference to the first entry.
            ((ImageFile)context).GetMetadata().Add(entry);

            // Store a reference to the latest entry.
            context.SetCurrentEntry((ResourceEntry)(object)entry);

            // Loop for the remaining entries.
            uint count = context.GetRoot().GetDirectory().GetCount();
            // The first directory entry is the one just read, so one is subtracted; a count of 0
            // is guarded so the unsigned value cannot wrap around to 4294967295.
            uint remaining = count > 0u ? count - 1u : 0u;
            // The loop also stops at the end of the stream, so a directory count larger than the
            // data holds cannot read past the end.
            for (uint i = 0; i < remaining && GetStream().Position < GetStream().Length; i++)
            {
                // Read another entry.
                ReadContext item = new ReadContext(context);
                long currentPosition = GetStream().Position;
                // An entry whose header fails to read is skipped without seeking, so the next pass
                // reads from where that header read left off.
                if (StreamLoaderBase.ReadHeader(item, GetStream()))
                {
                    if (EntryFactory.Create(item.GetEntryKind()).Read(ref item, GetStream()))
                    {
                        ((ImageFile)context).GetMetadata().Add(item);
                    }

                    // Seek to the next entry.
                    int chunkSize = (int)(GetStream().Position - currentPosition);
                    // Each entry declares its own length; any bytes the parser did not consume are
                    // skipped, so the next entry begins at its declared boundary.
                    int seekvalue = item.GetLength() - chunkSize;
                    if (seekvalue > 0)
                    {
                        GetStream().Seek((long)seekvalue, SeekOrigin.Current);
                    }
                    else if (seekvalue < 0)
                    {
                        // Reading past the declared length means the data is not consistent, so an
                        // exception is thrown.
                        throw new ArchiveException(ResourceStrings.GetString(-1405827612));
                    }
                }
            }
        }

        return context;
    }

    /// <summary>
    /// Checks whether the stream starts with a supported header.
    /// </summary>
    /// <returns><value>true</value> if the header is supported; otherwise, <value>false</value>.
    /// The stream position is restored before returning.</returns>
    internal override bool CanRead()
    {
        long originalPosition = GetStream().Position;

        // Read the first 64 bytes of the header.
        byte[] formatBytes = new BinaryReader(GetStream()).ReadBytes(64);
        GetStream().Seek(originalPosition, SeekOrigin.Begin);

        // Both fields are read little-endian: the value at offset 0 must be 1, and the value at
        // offset 40 must match the fixed signature.
        return formatBytes.Length >= 44 && BitConverter.ToUInt32(formatBytes, 0) == 1u && BitConverter.ToUInt32(formatBytes, 40) == 1179469088u;
    }
}
