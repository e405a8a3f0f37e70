/*
 * Four-byte tag read from a stream: a little-endian 16-bit code followed by two single bytes.
 */
using System.IO;

internal struct RecordTag
{
    public short code;
    public byte firstByte;
    public byte secondByte;
    public RecordTag ReadFrom(BinaryReader reader)
    {
        code = reader.ReadInt16();
        firstByte = reader.ReadByte();
        secondByte = reader.ReadByte();
        return this;
    }
}
