/*
 * Packs a 6-bit type code into bits 0-5 and a 26-bit payload into bits 6-31 of one 32-bit word
 * read from a stream.
 */
using System.IO;

internal struct PackedBitField
{
    private uint _bits;

    public uint GetTypeCode()
    {
        return _bits & 0x3F;
    }

    public void SetTypeCode(uint value)
    {
        _bits = (uint)((_bits & 0xFFFFFFFFFFFFFFC0) | (value & 0x3F));
    }

    public uint GetPayload()
    {
        return (uint)(_bits & 0xFFFFFFFFFFFFFFC0) >> 6;
    }

    public void SetPayload(uint value)
    {
        // Payload bits above bit 25 are shifted out, so 0x04000001 is stored as 1.
        _bits = (uint)((_bits & 0x3F) | ((value << 6) & 0xFFFFFFFFFFFFFFC0));
    }

    public PackedBitField Read(BinaryReader reader)
    {
        _bits = reader.ReadUInt32();
        return this;
    }
}
