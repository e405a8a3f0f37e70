/// <summary>
/// Block whose payload is every byte left after the header bits already read: size 100 with 64 bits
/// consumed since startBitPosition gives 92 bytes, each read as 8 bits. ToHexString shows each byte
/// as two lowercase hex digits.
/// </summary>
internal sealed class RawDataBlock : Box2
{
    public byte[] data;
    public RawDataBlock(BitReader4 reader, ulong size, ulong startBitPosition) : base(BlockKind.idat, size)
    {
        var length = size - (reader.GetBitPosition() - startBitPosition) / 8;
        data = new byte[length];
        for (ulong i = 0; i < length; i++)
        {
            data[i] = (byte)reader.ReadBits(8);
        }
    }

    public string ToHexString()
    {
        var builder = new System.Text.StringBuilder();
        foreach (byte value in data)
        {
            builder.Append(System.Convert.ToString(value, 16).PadLeft(2, '0') + StringTable.GetString(1522931482));
        }

        return string.Format(StringTable.GetString(1522931826), type, builder);
    }
}
