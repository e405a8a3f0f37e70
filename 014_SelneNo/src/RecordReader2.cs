/*
 * Recognises a section by its signature and reads it into a UnitValue2: the section content first,
 * then a 4-byte big-endian unit type and an 8-byte big-endian double, in that order.
 */
using SelneNo;

[Tag]
internal sealed class RecordReader2 : PsdFormatHandler3
{
    public override bool IsValidStream(StreamContainer stream)
    {
        return PsdFormatHandler3.IsSignatureValid(stream, 1433302086);
    }

    public override KeyedStreamBlock LoadImage(StreamContainer stream)
    {
        var unitValue = new UnitValue2(PsdFormatHandler3.ReadSection(stream, typeof(UnitValue2), 1433302086));
        unitValue.SetUnitType((MeasureUnit)ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0));
        unitValue.SetValue(ByteOrderConverter.ReadDoubleBigEndian(PsdIoHelpers.ReadBytes(stream, 8), 0));
        return unitValue;
    }
}
