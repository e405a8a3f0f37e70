[Tag]
internal sealed class GrayRowConverter : IIntBlockWriter
{
    public void WriteIntBlock(int row, int[] pixels, int index, int count, byte[] data, int offset, int length)
    {
        for (int i = 0; i < count; i++)
        {
            // Each sample is 4 big-endian bytes; dividing by 16843009 (0x01010101) maps
            // 0..0xFFFFFFFF onto 0..255, e.g. 0x80000000 rounds to 128.
            byte bw = (byte)(ByteOrderConverter.ReadUInt32BigEndian(data, offset) / 16843009d + 0.5);
            // Alpha is forced to 0xFF and the gray byte is copied into red, green and blue.
            pixels[index++] = unchecked((int)0xFF000000) | (bw << 16) | (bw << 8) | bw;
            offset += 4;
        }
    }
}
