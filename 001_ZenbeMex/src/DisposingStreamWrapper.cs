/*
 * Wraps a stream so that disposing it with the flag set first calls Reset on the given IClearable,
 * which must not be null, then passes the flag to ekhp.
 */
using System;
using System.Diagnostics;
using System.IO;
#nullable disable

internal sealed class DisposingStreamWrapper : StreamWrapperBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IClearable clearable;

    internal DisposingStreamWrapper(IClearable d, Stream e) : base(e)
    {
        this.clearable = d ?? throw new ArgumentNullException(StringTable2.Lookup(-2077972424));
    }

    protected override void Dispose(bool d)
    {
        if (d)
            this.clearable.Reset();
        this.ekhp(d);
    }
}
