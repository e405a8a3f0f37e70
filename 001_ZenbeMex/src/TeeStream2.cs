/*
 * A write-only fan-out stream. Each Write or WriteByte goes to the first stream and then the
 * second, and disposing it disposes both.
 */
using System.IO;

internal sealed class TeeStream2 : ByteStream
{
    public TeeStream2(Stream first, Stream second)
    {
        this.first = first;
        this.second = second;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // This stream owns both inner streams, so they cannot be used after it is disposed.
            first.Dispose();
            second.Dispose();
        }

        base.Dispose(disposing);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Order matters here: if the first write throws, the second stream is not written.
        first.Write(buffer, offset, count);
        second.Write(buffer, offset, count);
    }

    public override void WriteByte(byte value)
    {
        first.WriteByte(value);
        second.WriteByte(value);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Stream first;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Stream second;
}
