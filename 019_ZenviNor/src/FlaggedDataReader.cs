/// <summary>
/// Decodes a compact short whose low 9 bits are the first value. Bit 15 without bit 14 marks the
/// item flagged and adds a second varint, and bit 13 enables it and adds a third. The offset
/// advances past every part read.
/// </summary>
internal sealed class FlaggedDataReader : ObjectState
{
    public override int ReadValue()
    {
        CompactShortCodec codec = new CompactShortCodec(data, GetOffset());
        int value = codec.ReadCompactShort();
        offset = codec.GetOffset();
        SetFirstValue(value & 511);
        // For example, 0xA005 yields first value 5, reads a second value (bit 15 set, bit 14
        // clear) and a third value (bit 13 set).
        if ((value & 49152) != 49152 && (value & 32768) == 32768)
        {
            SetFlagged(true);
            BitStreamCodec secondCodec = new BitStreamCodec(data, GetOffset());
            SetSecondValue(secondCodec.ReadVarInt());
            offset = secondCodec.GetOffset();
        }
        if ((value & 8192) == 8192)
        {
            SetEnabled(true);
            BitStreamCodec thirdCodec = new BitStreamCodec(data, GetOffset());
            SetThirdValue(thirdCodec.ReadVarInt());
            offset = thirdCodec.GetOffset();
        }
        return GetFirstValue();
    }
}
