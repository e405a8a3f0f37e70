/*
 * Holds an enabled flag and two fixed buffers of 17 and 256 bytes; the getters return the arrays
 * themselves, so callers fill them in place.
 */
using System;

internal sealed class StateTable
{
    internal StateTable()
    {
    }

    internal Byte[] GetHeader()
    {
        return this.header;
    }

    internal Byte[] GetLookup()
    {
        return this.lookup;
    }

    public Boolean IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(Boolean value)
    {
        this.enabled = value;
    }

    private Boolean enabled;
    private readonly Byte[] header = new Byte[17];
    private readonly Byte[] lookup = new Byte[256];
}
