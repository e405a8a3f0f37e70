/*
 * Presents an in-memory stream as an archive entry with a fixed name and stated length, and copies
 * its content either into a newly created file or into a caller's stream.
 */
using System.IO;

using Aspose.Zip;

internal sealed class MemoryArchiveEntry : IArchiveFileEntry
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string name;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ulong length;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly MemoryStream content;

    public MemoryArchiveEntry(string name, ulong length, MemoryStream content)
    {
        this.name = name;
        this.length = length;
        this.content = content;
    }

    public string Name
    {
        get
        {
            return name;
        }
    }

    public long? Length
    {
        get
        {
            return (long)length;
        }
    }

    public FileInfo Extract(string path)
    {
        FileInfo fileInfo = new FileInfo(path);
        // FileInfo.Create makes the file or truncates an existing one, and the using block closes
        // it after the copy.
        using (FileStream stream = fileInfo.Create())
        {
            // Rewinding first makes each extraction copy the whole content, even when an earlier
            // call left the position at the end.
            content.Position = 0;
            StreamGuard.CopyStream(content, stream, true);
        }
        return fileInfo;
    }

    public void Extract(Stream destination)
    {
        content.Position = 0;
        StreamGuard.CopyStream(content, destination, true);
    }
}
