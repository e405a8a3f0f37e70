/// <summary>
/// Converts spixels big-endian 16-bit gray samples, starting at sourcePosition, into opaque gray
/// ARGB ints written from dest[pos] onward.
/// </summary>
[TagAttribute]
internal sealed class Grayscale16Decoder : IIntBlockWriter
{
    public void WriteIntBlock(int width, int[] dest, int pos, int spixels, byte[] src, int sourcePosition, int destinationWidth)
    {
        int num = 0;
        while (num < spixels)
        {
            // Dividing by 257 and adding 0.5 rounds to 8 bits: 65535 gives 255 and 1000 gives 4.
            byte b = (byte)(ByteOrderConverter.ReadUInt16BigEndian(src, sourcePosition) / 257.0 + 0.5);
            dest[pos++] = (unchecked((int)0xFF000000) | (b << 16) | (b << 8) | b);
            sourcePosition += 2;
            num++;
        }
    }
}
