/// <summary>
/// Describes one segment of a JPEG stream by its marker, its stream position and a 16-bit length
/// field, all settable after construction. GetDataOffset lies two bytes past Offset, just after the
/// marker. GetPayloadLength subtracts two from Length, so a length of 16 gives 14. ToString prints
/// all three values.
/// </summary>
internal class SegmentEntry
{
    private long offset;

    private JpegMarker id;

    private ushort length;

    public SegmentEntry(long offset, JpegMarker id, ushort length)
    {
        SetOffset(offset);
        SetId(id);
        SetLength(length);
    }

    public long Offset()
    {
        return offset;
    }

    public void SetOffset(long value)
    {
        offset = value;
    }

    public JpegMarker Id()
    {
        return id;
    }

    public void SetId(JpegMarker value)
    {
        id = value;
    }

    public ushort Length()
    {
        return length;
    }

    public void SetLength(ushort value)
    {
        length = value;
    }

    public long GetDataOffset()
    {
        return Offset() + 2L;
    }

    public long GetPayloadEnd()
    {
        if (Length() <= 0)
        {
            return GetDataOffset();
        }
        return GetDataOffset() + 2L;
    }

    public int GetPayloadLength()
    {
        return (int)(Length() - 2);
    }

    public override string ToString()
    {
        return string.Format("Id: {0}, offset: {1}, length: {2}", Id(), Offset(), Length());
    }
}
