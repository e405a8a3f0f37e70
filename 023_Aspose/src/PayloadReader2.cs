/// <summary>
/// Builds a PayloadRecord by reading a PacketHeader, then an array via ArrayReaders2.ReadQuzArray
/// using a value taken back from the record.
/// </summary>
internal sealed class PayloadReader2 : HeaderReaderBase2
{
    public PayloadReader2()
    {
    }
    internal override Record2 ReadPayload(System.IO.BinaryReader reader)
    {
        PayloadRecord record = new PayloadRecord();
        record.d((PacketHeader)new HeaderReader2().ReadHeader(reader));
        record.d(ArrayReaders2.ReadQuzArray(record.d().c(), reader));
        return record;
    }
}
