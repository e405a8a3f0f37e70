/*
 * Byte stream that forwards written bytes to the ITextStream given at construction and rejects a
 * null sink with ArgumentNullException. Write checks the buffer range through Guard.CheckBuffer
 * first, WriteAsync returns the task from Guard.CheckBuffer, and WriteByte passes its byte
 * straight to the sink.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

internal sealed class ByteSinkStream2 : ByteStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ITextStream outputStream;

    public ByteSinkStream2(ITextStream outputStream)
    {
        this.outputStream = outputStream ?? throw new ArgumentNullException(StringTable2.Lookup(-2077765810));
    }

    public ITextStream GetSink()
    {
        return this.outputStream;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        Guard.CheckBuffer(buffer, offset, count);
        // Zero-length writes never reach the sink.
        if (count > 0)
        {
            this.outputStream.WriteBytes(buffer, offset, count);
        }
    }

    public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
    {
        return Guard.CheckBuffer(this, buffer, offset, count, cancellationToken);
    }

    public override void WriteByte(byte value)
    {
        this.outputStream.WriteByte(value);
    }
}
