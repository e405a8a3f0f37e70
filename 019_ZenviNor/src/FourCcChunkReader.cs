[StringValue]
internal sealed class FourCcChunkReader : PsdDecoder {
    public override bool CanRead(ZenviNor.StreamContainer container) {
        // Accepts the container only when IsMatchAt finds this reader's fixed chunk tag.
        return PsdDecoder.IsMatchAt(container, 1819242087);
    }
    public override ContainerSegment Read(ZenviNor.StreamContainer container) {
        IntegerRecord record = new IntegerRecord(PsdDecoder.ReadExpectedChunk(container, typeof(IntegerRecord), 1819242087));
        // Exactly four bytes follow the chunk header; they are decoded big-endian into the
        // record's integer value.
        byte[] bytes = PsdStreamHelper.ReadExactBytes(container, 4L);
        record.SetValue(BigEndianConverter.ReadInt32BigEndian(bytes, 0));
        return record;
    }
}
