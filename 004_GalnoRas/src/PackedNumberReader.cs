/// <summary>
/// Packs lengths into one or two bytes where possible. Values below 253 are a single byte. Values
/// 253–508 are written as 0xFF plus value-253, and 509–761 as 0xFE plus value-506: 600 becomes FE
/// 5E, which reads back as 94 + 506. Larger values use the 0xFD marker.
/// </summary>
internal sealed class PackedNumberReader
{
    internal static int ReadVarInt(BinaryStreamReader2 isin)
    {
        int length = isin.ReadUInt8();
        switch (length)
        {
            case 253:
                return isin.ReadUInt16Reversed();
            case 254:
                return isin.ReadUInt8() + 506;
            case 255:
                return isin.ReadUInt8() + 253;
            default:
                break;
        }

        return length;
    }

    internal static void WriteVarInt(int length, BigEndianWriter dos)
    {
        if (length < 253)
        {
            dos.WriteByte((byte)length);
        }
        else if (length <= 508)
        {
            dos.WriteByte((byte)0xff);
            dos.WriteByte((byte)(length - 253));
        }
        else if (length <= 761)
        {
            dos.WriteByte((byte)0xfe);
            dos.WriteByte((byte)(length - 506));
        }
        else
        {
            dos.WriteByte((byte)0xfd);
            dos.WriteInt(length);
        }
    }
}
