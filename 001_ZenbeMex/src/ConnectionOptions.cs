/*
 * Holds three mutable settings, each read and written through a same-named method pair: an enabled
 * flag (default true), a size (default 220) and an offset (default 0).
 */
using System;

internal sealed class ConnectionOptions
{
    private int offset;
    private bool enabled = true;
    private int bufferSize = 220;

    public ConnectionOptions()
    {
    }

    public bool Enabled()
    {
        return this.enabled;
    }

    public void Enabled(bool value)
    {
        this.enabled = value;
    }

    public int BufferSize()
    {
        return this.bufferSize;
    }

    public void BufferSize(int value)
    {
        // Zero is rejected as well as negative values.
        if (value <= 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076965459));
        }
        this.bufferSize = value;
    }

    public int Offset()
    {
        return this.offset;
    }

    public void Offset(int value)
    {
        // Zero is allowed, and only negative values throw.
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076965414));
        }
        this.offset = value;
    }
}
