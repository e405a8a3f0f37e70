/*
 * Holds a tag's value as an array of 16-bit unsigned samples, two bytes each, with data type
 * Short. Writing and reading both decide between data small enough to sit inline and data stored
 * at a separate offset. The inline limit comes from writer.neiFc() when writing and from
 * buffer.neiFc() when reading.
 */
using System;
using System.Runtime.CompilerServices;

[Codec(MarkerKind.Data)]
internal sealed class ShortSamples : Gl
{
    private ushort[] samples;

    public ShortSamples(TagId2 tag)
        : base((ushort)tag)
    {
    }

    [Constructor]
    public ShortSamples(ushort tag)
        : base(tag)
    {
    }

    [Exposed]
    public ushort[] Samples
    {
        get
        {
            return samples;
        }
        set
        {
            samples = value;
        }
    }

    [SpecialName]
    public override byte GetElementSize()
    {
        return 2;
    }

    [SpecialName]
    public override Array GetArray()
    {
        return Samples;
    }

    [SpecialName]
    public override TagType GetDataType()
    {
        return TagType.Short;
    }

    [SpecialName]
    public override object GetValue()
    {
        return Samples;
    }

    [SpecialName]
    public override void SetValue(object value)
    {
        // Null is accepted and clears Samples; any value that is not a ushort[] throws
        // ArgumentException.
        if (value != null && !(value is ushort[]))
        {
            throw new ArgumentException(StringTable.d(2013424035));
        }
        Samples = value as ushort[];
    }

    public override long WriteElements(FieldWriterBase writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.d(2013424013));
        }
        byte inlineSize = writer.neiFc();
        ulong size = GetDataSize();
        ushort[] array = Samples;
        // Inline-sized data is not written here and 0 is returned; otherwise the array is written
        // and its byte size returned. For example, with an inline limit of 4, two samples (4
        // bytes) return 0, while three samples write 6 bytes.
        if (size <= inlineSize)
        {
            return 0L;
        }
        writer.d(array);
        return (long)GetDataSize();
    }

    protected override void ReadElements(BufferPool buffer, long offset, long count)
    {
        long size = Glyph.d(count, (ulong)GetElementSize());
        if (size <= buffer.neiFc())
        {
            Samples = buffer.ngm(offset, count);
            return;
        }
        // Larger data is found through the value at offset, resolved by rpiFv. The samples are
        // read only when the whole range ends within buffer.d(); otherwise Samples keeps its
        // previous value.
        long dataOffset = buffer.rpiFv(offset);
        if (dataOffset + size <= buffer.d())
        {
            Samples = buffer.ngm(dataOffset, count);
        }
    }

    protected override Glyph CloneEmpty()
    {
        return new ShortSamples(jyx());
    }

    protected override void CopyInto(Glyph target)
    {
        ((ShortSamples)target).Samples = ArrayChunking.CloneUShorts(Samples);
        // The sample array is handled above, and the remaining state is copied by the base class.
        base.CopyInto(target);
    }

    protected override void WriteData(FieldWriterBase writer)
    {
        writer.d(Samples);
        Glyph.d(writer, GetDataSize());
    }
}
