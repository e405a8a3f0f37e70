/*
 * Holds the values of a TIFF entry of type Short as a ushort array, at two bytes per element.
 * ReadFrom compares the data size with the reader's align bytes. Data that fits is read at the
 * entry's offset itself; larger data is reached through a 32-bit offset stored there. WriteTo and
 * WriteData send the array to a writer. CopyTo sets the copy's values from
 * ArrayHelpers.CloneUShorts before the base copy runs.
 */
using System;

[Category(CategoryKind.Baseline)]
internal sealed class ShortEntry : ArrayBackedBlock
{
    private ushort[] values;
    public ShortEntry(FieldKind2 kind)
        : base((ushort)kind)
    { }

    [ConstructorMarker]
    public ShortEntry(ushort tag)
        : base(tag)
    { }

    [ArrayProperty]
    public ushort[] Values
    {
        get
        {
            return values;
        }

        set
        {
            values = value;
        }
    }

    public override byte ElementSize()
    {
        return sizeof(short);
    }

    public override Array GetData()
    {
        return Values;
    }

    public override TiffFieldType FieldType()
    {
        return TiffFieldType.Short;
    }

    public override object GetValue()
    {
        return Values;
    }

    /// <summary>
    /// Null is accepted and clears Values; any type other than ushort[] throws ArgumentException
    /// before Values changes.
    /// </summary>
    public override void SetValue(object value)
    {
        if (value != null && !(value is ushort[]))
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405847004));
        }

        this.Values = value as ushort[];
    }

    public override long WriteTo(BaseReader2 writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405846962));
        }

        byte align = writer.GetAlignBytes();
        ulong size = ByteLength();
        ushort[] data = this.Values;
        // Only data larger than the writer's align bytes is written here, returning its byte
        // length; smaller data writes nothing and returns 0.
        if (size > align)
        {
            writer.d(data);
            return (long)ByteLength();
        }
        return 0;
    }
    protected override void ReadFrom(ArrayReader reader, long offset, long count)
    {
        long size = IfdEntry.d(count, (ulong)ElementSize());
        // When size fits within the align bytes, the values are read inline at offset; otherwise
        // offset holds a 32-bit pointer to them.
        if (size <= reader.GetAlignBytes())
        {
            this.Values = reader.ReadUInt16s(offset, count);
        }
        else
        {
            long dataOffset = reader.ReadUInt32Offset(offset);
            // Values are read only when they end within the reader's length; a pointer past the
            // end leaves Values as it was.
            if (dataOffset + size <= reader.Length())
            {
                this.Values = reader.ReadUInt16s(dataOffset, count);
            }
        }
    }

    protected override IfdEntry CreateInstance()
    {
        return new ShortEntry(lal());
    }

    protected override void CopyTo(IfdEntry entry)
    {
        ((ShortEntry)entry).Values = ArrayHelpers.CloneUShorts(this.Values);
        base.CopyTo(entry);
    }

    protected override void WriteData(BaseReader2 writer)
    {
        writer.d(this.Values);
        IfdEntry.d(writer, ByteLength());
    }
}
