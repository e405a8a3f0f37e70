/*
 * TIFF tag of unsigned 32-bit values that reports 4-byte Long elements and writes separate data
 * only for more than one value. On read it takes a single value straight from the given offset;
 * for more values it follows an offset stored there. Copies receive their values through brx.own.
 */
using System;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffLongTag : yb
{
    private uint[] values;
    public TiffLongTag(TiffTags tagId)
        : base((ushort)tagId)
    {
    }
    public TiffLongTag(ushort tagId)
        : base(tagId)
    {
    }
    public uint[] Values 
    {
        get { return values; }
        set { values = value; }
    }
    public override Array ValuesContainer { get{ return values; } }
    public override uint ElementSize{ get{ return 4; } }
    public override TiffDataTypes TagType{ get{ return TiffDataTypes.Long; } }
    public override object Value
    {
        get { return values; }
        set
        {
            // Null is accepted and clears the values; any other type that is not uint[] throws.
            if (value != null && !(value is uint[]))
            {
                throw new ArgumentException("Value has to be an array of unsigned uints.");
            }

            values = value as uint[];
        }
    }
    public override long WriteAdditionalData(TiffStreamWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException("TiffStreamWriter");
        }

        long written = 0;
        long count = values.Length;
        // Zero or one value writes nothing here and returns 0, since one value fits in the 4-byte
        // entry field. For example, 3 values write 12 bytes and return 12.
        if (count > 1)
        {
            writer.WriteULongArray(values);
            written = count * 4;
        }

        return written;
    }
    protected override void ReadData(TiffStreamReader reader, long offset, long count)
    {
        // A single value is read directly at the offset, matching the write side, which writes
        // nothing extra for one value.
        if (count == 1)
        {
            values = reader.ReadULongArray(offset, 1);
            return;
        }

        var dataOffset = reader.ReadULong(offset);
        // Reads only when the block fits in the stream; for example, offset 100 with 5 values
        // needs a length of at least 120. Otherwise values stays as it was.
        if (dataOffset + count * 4 <= reader.Length)
        {
            values = reader.ReadULongArray(dataOffset, count);
        }
    }
    protected override TiffDataType CreateInstance()
    {
        // Starts the copy as a new tag with the same TagId; CopyInstanceData then fills it.
        return new TiffLongTag(TagId);
    }
    protected override void CopyInstanceData(TiffDataType copy)
    {
        ((TiffLongTag)copy).values = brx.own(values);
        base.CopyInstanceData(copy);
    }
}
