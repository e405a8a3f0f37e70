/// <summary>
/// Reads a length-prefixed record in which field 1 holds a RecordHeader, field 2 an unsigned 32-bit
/// varint, and field number 0 ends the record.
/// </summary>
internal sealed class Envelope
{
    internal RecordHeader header;

    internal uint value;

    internal static Envelope Deserialize(ByteReader2 reader)
    {
        Envelope envelope = new Envelope();
        reader.ReadLengthPrefix();
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.fieldNumber)
            {
                case 0:
                    return envelope;
                case 1:
                    envelope.header = RecordHeader.Read(reader);
                    continue;
                case 2:
                    envelope.value = reader.ReadVarUInt32();
                    continue;
            }

            // Unknown fields are skipped by wire type, and a repeated field keeps its last value.
            reader.SkipField(token.wireType);
        }
    }
}
