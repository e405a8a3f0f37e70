/*
 * Plain holder for a record's 16-bit tag, 64-bit offset and 32-bit length, whose setters store
 * values as given and check nothing.
 */
using System;

internal sealed class RecordHeader7
{
    private System.Int16 tag;
    private System.Int64 offset;
    private System.Int32 length;

    public System.Int16 GetTag()
    {
        return this.tag;
    }

    public void SetTag(System.Int16 value)
    {
        this.tag = value;
    }

    public System.Int64 GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(System.Int64 value)
    {
        this.offset = value;
    }

    public System.Int32 GetLength()
    {
        return this.length;
    }

    public void SetLength(System.Int32 value)
    {
        this.length = value;
    }
}
