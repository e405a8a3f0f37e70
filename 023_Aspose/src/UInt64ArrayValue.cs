/*
 * An entry holding 64-bit unsigned values, reported as the Long8 field type, with 8 bytes per
 * element. Data whose size fits within the alignment bytes is read and written inline, through
 * ReadFrom and WriteData. Larger data is reached through a 32-bit offset and is written by
 * WriteTo, which returns the byte count. The two write paths are complementary, so any size is
 * written by exactly one of them.
 */
using System;

internal class UInt64ArrayValue : ArrayBackedBlock
{
    private ulong[] elements;

    public ulong[] GetElements()
    {
        return this.elements;
    }

    public void SetElements(ulong[] value)
    {
        this.elements = value;
    }

    public UInt64ArrayValue(ushort tag)
        : base(tag)
    {
    }

    public UInt64ArrayValue(FieldKind2 kind)
        : base((ushort)kind)
    {
    }

    public override Array GetData()
    {
        return this.GetElements();
    }

    public override TiffFieldType GetFieldType()
    {
        return TiffFieldType.Long8;
    }

    public override object GetValue()
    {
        return this.GetElements();
    }

    /// <summary>
    /// Any non-null value that is not a ulong[] first sets the elements to null, then throws. A
    /// null value clears the elements without an error.
    /// </summary>
    public override void SetValue(object value)
    {
        ulong[] array;
        this.SetElements((array = (value as ulong[])));
        if (array == null && value != null)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405847129));
        }
    }

    public override byte GetElementSize()
    {
        return 8;
    }

    public override long WriteTo(BaseReader2 writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405847103));
        }
        byte alignBytes = writer.GetAlignBytes();
        ulong size = this.GetDataSize();
        ulong[] values = this.GetElements();
        // A size of 8 with 8 alignment bytes is written inline by WriteData, so this returns 0. A
        // size of 16 is written here and returns 16.
        if (size > (ulong)alignBytes)
        {
            writer.d(values);
            return (long)this.GetDataSize();
        }
        return 0L;
    }

    protected override IfdEntry ByteLength()
    {
        return new UInt64ArrayValue(base.ao_);
    }

    protected override void ReadFrom(ArrayReader reader, long offset, long count)
    {
        long size = IfdEntry.d(count, (ulong)this.GetElementSize());
        if (size <= (long)reader.GetAlignBytes())
        {
            this.SetElements(reader.ReadUInt64s(offset, count));
            return;
        }
        // For out-of-line data, the 32-bit value at offset is the position of the values. If they
        // would run past the reader's length, the elements are left unchanged.
        long dataOffset = reader.ReadUInt32Offset(offset);
        if (dataOffset + size <= (long)reader.Length())
        {
            this.SetElements(reader.ReadUInt64s(dataOffset, count));
        }
    }

    protected override void WriteData(BaseReader2 writer)
    {
        if (this.GetDataSize() <= (ulong)writer.GetAlignBytes())
        {
            writer.d(this.GetElements());
        }
    }

    protected override void CopyInto(IfdEntry target)
    {
        // The target receives a separate copy of the array, so later edits do not affect this
        // instance.
        target.SetValue(this.GetElements().Clone());
    }
}
