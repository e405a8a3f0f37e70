/// <summary>
/// Packs an int as one byte when it is below 253, or as a marker byte plus payload: 255 and 254 add
/// the next byte to 253 and 506, and 253 comes before a 16-bit value.
/// </summary>
internal sealed class CompactIntegerCodec
{
    private CompactIntegerCodec() { }

    internal static int ReadCompactInt(BinaryDataReader reader)
    {
        short marker = reader.ReadByte();
        switch (marker)
        {
            case 253:
                return reader.ReadUInt16();
            case 255:
                return reader.ReadByte() + 253;
            case 254:
                return reader.ReadByte() + 506;
            default:
                return marker;
        }
    }

    internal static void WriteCompactInt(int value, BinaryWriter2 writer)
    {
        if (value < 253) { writer.WriteByte((byte)value); return; }
        if (value <= 508) { writer.WriteByte((byte)255); writer.WriteByte((byte)(value - 253)); return; }
        // For 600: the value is above 508, so this writes 254 then 94, which reads back as 94 +
        // 506. Values 506 to 508 take the 255 form because that test runs first.
        if (value <= 761) { writer.WriteByte((byte)254); writer.WriteByte((byte)(value - 506)); return; }
        writer.WriteByte((byte)253);
        writer.WriteUInt16(value);
    }
}
