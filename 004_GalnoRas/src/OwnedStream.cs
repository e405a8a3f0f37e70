/*
 * Forwards to a wrapped stream, but Close, which Dispose also reaches, only calls owner.Reset
 * instead of closing.
 */
using System.Diagnostics;
using System.IO;

internal sealed class OwnedStream : ForwardingStream2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IResettable owner;

    public OwnedStream(IResettable owner, Stream stream) : base(stream)
    {
        this.owner = owner;
    }

    public override void Close()
    {
        owner.Reset();
    }
}
