/*
 * Wraps a stream, or a byte array in a MemoryStream, so that it reports CanWrite false and passes
 * reads straight through.
 */
using System.IO;

internal sealed class ReadOnlyStream : StreamWrapper
{
    public ReadOnlyStream(byte[] buffer) : this(new MemoryStream(buffer))
    {
    }

    public ReadOnlyStream(System.IO.Stream stream) : base(stream)
    {
    }

    public override bool CanRead => true;

    public override bool CanWrite => false;

    public override int Read(byte[] buffer, int offset, int count)
    {
        return baseStream.Read(buffer, offset, count);
    }
}
