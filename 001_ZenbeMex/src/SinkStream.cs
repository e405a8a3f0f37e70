/*
 * Adapts ByteStream writes to an IByteStream sink that must not be null. Write validates its
 * arguments and forwards only non-empty ranges. WriteAsync hands all its work to a
 * Guard.CheckBuffer overload, and WriteByte goes straight to the sink.
 */
using System;

internal sealed class SinkStream : ByteStream
{
    private readonly IByteStream sink;

    public SinkStream(IByteStream stream)
    {
        if (stream == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077765807));

        sink = stream;
    }

    public IByteStream Sink() { return sink; }

    public override void Write(byte[] buffer, int offset, int count)
    {
        Guard.CheckBuffer(buffer, offset, count);
        // A zero-length write passes validation but is not forwarded, so the sink never receives
        // an empty chunk.
        if (count > 0)
            sink.WriteChunk(buffer, offset, count);
    }

    public override System.Threading.Tasks.Task WriteAsync(byte[] buffer, int offset, int count, System.Threading.CancellationToken cancellationToken)
    {
        return Guard.CheckBuffer(this, buffer, offset, count, cancellationToken);
    }

    public override void WriteByte(byte value) { sink.WriteByte(value); }
}
