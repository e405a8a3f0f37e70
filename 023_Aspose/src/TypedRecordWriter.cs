using System.IO;

/// <summary>
/// Writes a typed record with its header.
/// </summary>
internal sealed class TypedRecordWriter : RecordWriterBase2
{
    /// <summary>
    /// The total length of the record.
    /// </summary>
    private readonly int length;

    /// <summary>
    /// Initializes a new instance of the <see cref="TypedRecordWriter"/> class.
    /// </summary>
    /// <param name="length">The total length of the record.</param>
    internal TypedRecordWriter(int length)
    {
        this.length = length;
    }

    /// <inheritdoc />
    internal override void Write(Record3 record, BinaryWriter writer)
    {
        TypedRecord typedRecord = (TypedRecord)(object)record;
        writer.Write((uint)typedRecord.GetRecordType());
        // The header is 8 bytes: a 4-byte type followed by a 4-byte reserved field, with the bits
        // kept as they are through the casts.
        writer.Write((int)(uint)typedRecord.GetReserved());
        // length counts the header. For example, a length of 20 leaves a payload of 12 bytes.
        int payloadLength = this.length - 8;
        new PayloadWriter(typedRecord.GetRecordType(), payloadLength).Write(typedRecord.GetPayload(), writer);
    }
}
