/*
 * Wraps a byte source so that each fill and seed call runs under a lock on this instance. Fill and
 * FillLong go to the inner source if there is one. FillRange and NextBytes draw from a compressor
 * that FillRange or Seed resolves from the payload on first use. NextBytesOfLength reads from the
 * payload directly and takes no lock.
 */
using System.Diagnostics;

internal sealed class LockedRandom2 : RandomSource3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IBoxResolver resolver;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool strict;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly RandomSource3 inner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IEncodedPayload payload;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ICompressor compressor;

    internal LockedRandom2(RandomSource3 inner, IEncodedPayload payload, IBoxResolver resolver, bool strict) : base((IBufferWriter3)null)
    {
        this.inner = inner;
        this.payload = payload;
        this.resolver = resolver;
        this.strict = strict;
    }

    public override void Fill(byte[] d)
    {
        lock (this)
        {
            if (inner != null)
            {
                inner.Fill(d);
            }
        }
    }

    public override void FillLong(long d)
    {
        lock (this)
        {
            if (inner != null)
            {
                inner.FillLong(d);
            }
        }
    }

    public override void NextBytes(byte[] d)
    {
        FillRange(d, 0, d.Length);
    }

    public override void FillRange(byte[] d, int e, int x)
    {
        lock (this)
        {
            // The compressor is resolved once and then cached, so FillRange and Seed share it
            // whichever of them runs first.
            if (compressor == null)
            {
                compressor = resolver.Resolve(payload);
            }
            // A negative result leads to a reseed with null and one more attempt with the same
            // arguments.
            if (compressor.Generate(d, e, x, null, strict) < 0)
            {
                compressor.Reseed(null);
                compressor.Generate(d, e, x, null, strict);
            }
        }
    }

    public override byte[] NextBytesOfLength(int d)
    {
        // Reads straight from the payload, outside the lock and without the compressor.
        return StreamHelpers.ReadExactBytes(payload, d);
    }

    public void Seed(byte[] d)
    {
        lock (this)
        {
            if (compressor == null)
            {
                compressor = resolver.Resolve(payload);
            }
            compressor.Reseed(d);
        }
    }
}
