/// <summary>
/// Recognises a chunk by a fixed code and reads it into a ScaleRecord. The record's scale comes
/// from the next 8 bytes, read as a big-endian double.
/// </summary>
[StringValue]
internal sealed class ChunkLoader2 : PsdDecoder
{
    public override bool CanRead(ZenviNor.StreamContainer container)
    {
        return PsdDecoder.IsMatchAt(container, 1685026146);
    }

    public override ContainerSegment Read(ZenviNor.StreamContainer container)
    {
        ScaleRecord record = new ScaleRecord(PsdDecoder.ReadExpectedChunk(container, typeof(ScaleRecord), 1685026146));
        byte[] data = PsdStreamHelper.ReadExactBytes(container, 8L);
        record.SetScale(BigEndianConverter.ReadDoubleBigEndian(data, 0));
        return record;
    }
}
