/// <summary>
/// Serializers for two record kinds. BitmapDataWriter writes five header fields and then a byte
/// payload, and WritePayload first checks that the payload length matches the size derived from
/// v(), nvf() and c(). WriteFields writes the same fields without that check. CustomLineCapWriter
/// writes a tag header and the data type as an int, then hands cap.lvl() to an adjustable-arrow or
/// default writer chosen by that type.
/// </summary>
internal sealed class BitmapDataWriter : SerializerBase
{
    public BitmapDataWriter()
    {
    }
    internal override void WritePayload(System.IO.BinaryWriter writer, Record4 record)
    {
        ExtraData2 data = (ExtraData2) (object) record;
        writer.Write(data.d());
        writer.Write(data.v());
        writer.Write(data.c());
        writer.Write(data.t());
        writer.Write(data.nvc());
        // Bits per row are rounded up to whole 16-bit words, then given as bytes. For example, v
        // 10 and nvf 4 give 40 bits: 40+15 is 55, shifted right by 4 is 3, shifted left by 1 is 6
        // bytes per row, times c().
        int expectedLength = (data.v() * data.nvf() + 15 >> 4 << 1) * data.c();
        if (data.nvd().Length != expectedLength)
        {
            throw new ProcessingException(ResourceStrings.GetString(-1405799876));
        }
        writer.Write(data.nvd());
    }
    internal void WriteFields(System.IO.BinaryWriter writer, ExtraData2 data)
    {
        writer.Write(data.d());
        writer.Write(data.v());
        writer.Write(data.c());
        writer.Write(data.t());
        writer.Write(data.nvc());
        writer.Write(data.nvd());
    }
}
internal sealed class CustomLineCapWriter : RecordWriterBase
{
    public CustomLineCapWriter()
    {
    }
    internal override void WriteDetails(Record3 record, System.IO.BinaryWriter writer)
    {
        CustomLineCap cap = (CustomLineCap) (object) record;
        BinaryWriteHelpers2.WriteTagHeader(((CacheKind) cap).d(), writer);
        writer.Write((int) cap.d());
        LineCapDataType dataType = cap.d();
        // Any type other than default and adjustable arrow gets only the header and the type
        // value.
        if (dataType != LineCapDataType.CustomLineCapDataTypeDefault)
        {
            if (dataType == LineCapDataType.CustomLineCapDataTypeAdjustableArrow)
            {
                new AdjustableArrowWriter().WriteDetails(cap.lvl(), writer);
                return;
            }
        }
        else
        {
            new DefaultLineCapWriter().WriteDetails(cap.lvl(), writer);
        }
    }
}
