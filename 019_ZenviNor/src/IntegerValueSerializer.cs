/*
 * Reads and writes a value as a four-byte integer by wrapping the given ImageWrapper2 in a
 * CountRecord.
 */
using System.IO;

internal sealed class IntegerValueSerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
    {
        CountRecord record = new CountRecord(value);
        record.SetValue(reader.ReadInt32());
        // The ref parameter is replaced by the new CountRecord that carries the integer. Read
        // always reports success; a short stream surfaces as an exception from
        // BinaryReader.ReadInt32.
        value = record;
        return true;
    }

    public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
    {
        CountRecord record = new CountRecord(value);
        writer.Write(record.GetValue());
    }
}
