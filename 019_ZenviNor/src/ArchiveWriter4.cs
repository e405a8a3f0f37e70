/*
 * Adds named entries from a stream or a byte array to an ArchiveWriter3 set to
 * CompressionLevel.Level5, then writes the finished archive to the stream given to the constructor
 * when WriteArchive calls Finish.
 */
using System.IO;

internal sealed class ArchiveWriter4
{
    private readonly ArchiveWriter3 archive;
    private readonly Stream output;

    public ArchiveWriter4(Stream output)
    {
        this.archive = new ArchiveWriter3();
        this.archive.SetLevel(CompressionLevel.Level5);
        this.output = output;
    }

    public void AddStreamEntry(string entryName, Stream content)
    {
        string comment = null;
        this.archive.PutNextEntry(entryName, comment, content);
    }

    public void AddBytesEntry(string entryName, byte[] bytes)
    {
        string comment = null;
        // Only byte-array entries get SetOption(0); stream entries keep whatever option
        // PutNextEntry gives them.
        this.archive.PutNextEntry(entryName, comment, bytes).SetOption(0);
    }

    public void WriteArchive()
    {
        this.archive.Finish(this.output);
    }
}
