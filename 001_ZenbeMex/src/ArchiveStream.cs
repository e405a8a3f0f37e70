/*
 * A stream wrapper that passes each constructor's arguments straight to DecompressionStream and
 * sends disposal through ReleaseStream.
 */
using System.IO;

internal sealed class ArchiveStream : DecompressionStream
{
    public ArchiveStream(Stream stream) : base(stream)
    {
    }
    public ArchiveStream(Stream stream, bool leaveOpen) : base(stream, leaveOpen)
    {
    }
    public ArchiveStream(Stream stream, CompressionStream compression) : base(stream, compression)
    {
    }
    public ArchiveStream(Stream stream, int bufferSize) : base(stream, bufferSize)
    {
    }
    public ArchiveStream(Stream stream, int bufferSize, bool leaveOpen) : base(stream, bufferSize, leaveOpen)
    {
    }
    /// <summary>
    /// Hands the disposing flag to ReleaseStream and does not call base.Dispose, so handling of the
    /// inner stream rests entirely on ReleaseStream.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        ReleaseStream(disposing);
    }
}
