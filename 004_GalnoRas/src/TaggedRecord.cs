/// <summary>
/// After the base constructor reads from the ByteReader, one further byte becomes the record type.
/// </summary>
internal sealed class TaggedRecord : OwnerNode
{
    private readonly RecordType2 recordType;

    internal TaggedRecord(ByteReader reader)
        : base(reader)
    {
        recordType = (RecordType2)reader.ReadByte();
    }

    public RecordType2 GetRecordType()
    {
        return recordType;
    }
}
