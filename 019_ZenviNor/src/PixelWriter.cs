/// <summary>
/// Expands one 8-bit channel of packed 32-bit pixels into 32-bit big-endian samples.
/// </summary>
internal sealed class PixelWriter : IPixelBlitter
{
    /// <summary>
    /// Channel 0 takes bits 16 to 23, channel 1 bits 8 to 15, channel 2 bits 0 to 7 and channel 3
    /// bits 24 to 31; any other channel writes nothing. Each source pixel produces four destination
    /// bytes, so destination must hold count times 4 bytes starting at destinationIndex.
    /// </summary>
    public void BlitPixels(int channel, int[] source, int sourceIndex, int count, byte[] destination, int destinationIndex, int options) {
        int x;
        switch (channel)
        {
            case 0:
                for (x = 0; x < count; x++)
                {
                    var pixel = source[sourceIndex++];
                    // Multiplying by 16843009 (0x01010101) copies the byte into all four bytes, so
                    // 0xFF becomes 0xFFFFFFFF and 0x80 becomes 0x80808080. The added 0.5 rounds
                    // the double before the cast.
                    BigEndianConverter.WriteUInt32BigEndian((uint)(16843009.0 * ((pixel >> 16) & 255) + 0.5), destination, destinationIndex);
                    destinationIndex += 4;
                }
                break;
            case 1:
                for (x = 0; x < count; x++)
                {
                    var pixel = source[sourceIndex++];
                    BigEndianConverter.WriteUInt32BigEndian((uint)(16843009.0 * ((pixel >> 8) & 255) + 0.5), destination, destinationIndex);
                    destinationIndex += 4;
                }
                break;
            case 2:
                for (x = 0; x < count; x++)
                {
                    var pixel = source[sourceIndex++];
                    BigEndianConverter.WriteUInt32BigEndian((uint)(16843009.0 * (pixel & 255) + 0.5), destination, destinationIndex);
                    destinationIndex += 4;
                }
                break;
            case 3:
                for (x = 0; x < count; x++)
                {
                    var pixel = source[sourceIndex++];
                    BigEndianConverter.WriteUInt32BigEndian((uint)(16843009.0 * ((pixel >> 24) & 255) + 0.5), destination, destinationIndex);
                    destinationIndex += 4;
                }
                break;
        }                      
    }
}
