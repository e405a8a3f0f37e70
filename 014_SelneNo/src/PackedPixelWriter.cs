/// <summary>
/// Merges one channel of big-endian 32-bit samples into packed ints at that channel's shift from
/// argbBuffer.
/// </summary>
[TagAttribute]
internal sealed class PackedPixelWriter : ArgbToRgb24Converter, IIntBlockWriter
{
    public void WriteIntBlock(int channel, int[] destination, int destinationIndex, int count, byte[] source, int sourceIndex, int sourceLength)
    {
        if (channel >= 0 && channel < argbBuffer.Length)
        {
            int shift = argbBuffer[channel];
            for (int i = 0; i < count; i++)
            {
                // Scales 0..4294967295 down to 0..255 with rounding; 0xFFFFFFFF gives 255.
                byte value = (byte)(ByteOrderConverter.ReadUInt32BigEndian(source, sourceIndex) / 16843009.0 + 0.5);
                destination[destinationIndex++] |= value << shift;
                sourceIndex += 4;
            }
        }
    }
}
