/*
 * Reads an owner value and a 32-bit value that also serves as the payload byte count, then that
 * many bytes, into a KeyedPayload2.
 */
using System.IO;

internal sealed class RecordReader10 : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        KeyedPayload2 payload = new KeyedPayload2();
        payload.SetOwner((MetafileDataType)reader.ReadUInt32());
        payload.SetVersion(reader.ReadUInt32());
        payload.SetPayload(reader.ReadBytes((int)payload.GetVersion()));
        return payload;
    }
}
