/*
 * Abstract stream base whose Dispose calls Close, so a using block closes it; subclasses supply
 * seeking, skipping and truncation.
 */
using System;

internal abstract partial class ByteStream : IDisposable
{
    public abstract bool IsReady();

    public abstract void Truncate(long value);

    public abstract long Seek2(long offset, int origin);

    public abstract void Skip(long value);

    protected ByteStream(){}

    public void Dispose()
    {
        Close();
    }
}
