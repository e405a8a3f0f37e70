/*
 * Presents an in-memory stream as an archive entry with a fixed name and size. It can be extracted
 * either to a new file or to any target stream.
 */
using System.IO;
using Aspose.Zip;

internal sealed class MemoryArchiveEntry : IArchiveFileEntry
{
    private readonly string name;
    private readonly ulong size;
    private readonly MemoryStream itemStream;

    public MemoryArchiveEntry(string name, ulong size, MemoryStream itemStream)
    {
        this.name = name;
        this.size = size;
        this.itemStream = itemStream;
    }

    public string Name
    {
        get { return name; }
    }

    public long? Length
    {
        // The size is stored as ulong and returned as a long.
        get { return (long)size; }
    }

    public FileInfo Extract(string path)
    {
        var fileInfo = new FileInfo(path);
        using (var fileStream = fileInfo.Create())
        {
            // Rewinding to the start lets every extract call copy the full content, even after an
            // earlier call left the position at the end.
            itemStream.Position = 0;
            StreamUtilities.CopyStream(itemStream, fileStream, true);
        }

        return fileInfo;
    }

    public void Extract(Stream target)
    {
        itemStream.Position = 0;
        StreamUtilities.CopyStream(itemStream, target, true);
    }
}
