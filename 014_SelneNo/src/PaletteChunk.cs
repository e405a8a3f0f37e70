/// <summary>
/// Writes a hIST chunk payload: four type bytes followed by one big-endian 16-bit entry per palette
/// value, so 3 entries give 10 bytes; GetPayload needs SetPalette to have stored a non-null array.
/// </summary>
internal sealed class PaletteChunk : SerializableBlock
{
    private ushort[] palette;

    public ushort[] GetPalette()
    {
        return palette;
    }

    public void SetPalette(ushort[] value)
    {
        palette = value;
    }

    protected override byte[] GetPayload()
    {
        byte[] data = new byte[4 + palette.Length * 2];
        // "hIST"
        ByteOrderConverter.WriteUInt32BigEndian(0x68495354u, data, 0);
        int offset = 4;
        for (int i = 0; i < palette.Length; i++)
        {
            ByteOrderConverter.WriteUInt16BigEndian(palette[i], data, offset);
            offset += 2;
        }
        return data;
    }
}
