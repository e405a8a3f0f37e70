/*
 * Record type extending ShapeRecord5 with a header kind and 16-bit flags; its copy constructor
 * copies the base part first and then both fields from the source.
 */
using System;

internal class RecordBase3 : ShapeRecord5
{
    private EntityCodeKind header;
    private UInt16 flags;

    internal RecordBase3(RecordBase3 other) : base((ShapeRecord5)other)
    {
        this.SetHeader(other.GetHeader());
        this.SetFlags(other.GetFlags5());
    }

    protected internal EntityCodeKind GetHeader()
    {
        return this.header;
    }

    protected internal void SetHeader(EntityCodeKind value)
    {
        this.header = value;
    }

    protected internal UInt16 GetFlags5()
    {
        return this.flags;
    }

    protected internal void SetFlags(UInt16 value)
    {
        this.flags = value;
    }
}
