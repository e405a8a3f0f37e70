/*
 * Builds a ZIP archive in a ZipOutputFile and writes it to the stream given at construction.
 * Entries are added first, then Finish saves the archive to that stream. Dispose releases the zip
 * file but never the output stream, which the caller keeps.
 */
using System;
using System.Diagnostics;
using System.IO;

[MetadataAttribute("Platform abstraction for the ZIP library. Manual porting by design.")]
internal sealed class ZipArchiveWriter : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ZipOutputFile zipFile;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stream output;

    public ZipArchiveWriter(Stream output)
    {
        zipFile = new ZipOutputFile();
        // The archive is set to compression level 5 before any entry is added.
        zipFile.SetCompressionLevel(ZipCompressionLevel.Level5);
        this.output = output;
    }

    public void Dispose()
    {
        zipFile.Dispose();
    }

    public void AddEntryFromStream(string name, Stream content)
    {
        AddEntryWithTimestamp(name, content, DateTime.MinValue);
    }

    internal void AddEntryWithTimestamp(string name, Stream content, DateTime timestamp)
    {
        CompressionMethod3 entry = zipFile.AddEntry(name, null, content);
        if (!DateTime.MinValue.Equals(timestamp))
        {
            // DateTime.MinValue means no time is set. Otherwise the time is converted to UTC and
            // its ticks are relabelled as Local, so 10:00 local at UTC+2 is stored as 08:00.
            entry.SetLastModified(new DateTime(timestamp.ToUniversalTime().Ticks, DateTimeKind.Local));
        }
    }

    public void AddEntryFromBytes(string name, byte[] content)
    {
        // Entries from bytes get SetMethod(0), while stream entries keep the default method.
        zipFile.AddEntry(name, null, content).SetMethod(0);
    }

    public void Finish()
    {
        zipFile.Save(output);
    }
}
