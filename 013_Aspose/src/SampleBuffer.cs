/*
 * Specializes ip with fixed sizes: 8 for descriptor, value and count, and 20 for timestamp. Value
 * and timestamp positions both resolve through ngy, and count positions through ngz. The
 * constructors only forward their arguments to the matching base constructors.
 */
using System;

internal sealed class SampleBuffer : ip
{
    public SampleBuffer(byte[] data) : base(data)
    { }

    public SampleBuffer(DataSource source) : base(source)
    { }

    public SampleBuffer(byte[] data, int offset) : base(data, offset)
    { }

    public SampleBuffer(byte[] data, int offset, int count) : base(data, offset, count)
    { }

    protected internal override Byte DescriptorSize()
    {
        return 8;
    }

    protected internal override Byte ValueSize()
    {
        return 8;
    }

    protected internal override Byte CountSize()
    {
        return 8;
    }

    protected internal override Byte TimestampSize()
    {
        return 20;
    }

    internal override Int64 ResolveValue(Int64 position)
    {
        return ngy(position);
    }

    internal override Int64 ResolveTimestamp(Int64 position)
    {
        return ngy(position);
    }

    internal override Int64 ResolveCount(Int64 position)
    {
        return ngz(position);
    }
}
