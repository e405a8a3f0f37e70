/*
 * Exposes a stream, or a byte array wrapped in a MemoryStream, for reading only. Read passes
 * straight to the inner stream, and CanWrite always returns false.
 */
using System.IO;

internal sealed class ReadOnlyStreamWrapper : StreamWrapper
{
    public ReadOnlyStreamWrapper(byte[] data) : this(new MemoryStream(data))
    {
    }

    public ReadOnlyStreamWrapper(Stream stream) : base(stream)
    {
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return innerStream.Read(buffer, offset, count);
    }

    public override bool CanRead
    {
        get { return true; }
    }

    public override bool CanWrite
    {
        get { return false; }
    }
}
