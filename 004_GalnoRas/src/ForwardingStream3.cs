/*
 * Adapts an IByteStream to a write-only Stream by passing single bytes and byte ranges straight to
 * the target.
 */
using System.Diagnostics;

internal sealed class ForwardingStream3 : WriteOnlyStream
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IByteStream target;

    internal ForwardingStream3(IByteStream target)
    {
        this.target = target;
    }

    public override void WriteByte(byte value)
    {
        target.WriteByte(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        target.WriteBytes(buffer, offset, count);
    }
}
