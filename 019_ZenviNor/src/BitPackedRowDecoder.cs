/// <summary>
/// Writes one byte channel into packed int pixels. For a channel index inside ChannelMap, it ORs
/// (255 minus each source byte) into each pixel at that channel's shift; any other index leaves the
/// pixels untouched.
/// </summary>
[StringValue]
internal sealed class BitPackedRowDecoder : ArgbPixelConverter, IPixelWriter
{
    public void CopyPixels(int channel, int[] pixels, int pixelOffset, int count, byte[] source, int sourceOffset, int reserved)
    {
        if (channel >= 0 && channel < ArgbPixelConverter.ChannelMap.Length)
        {
            int shift = ArgbPixelConverter.ChannelMap[channel];
            for (int i = 0; i < count; i++)
            {
                byte inverted = (byte)(255 - source[sourceOffset++]);
                int pixel = pixels[pixelOffset];
                // Because this is an OR, the result equals the inverted byte only when those bits
                // start at zero.
                pixel |= (inverted << shift);
                pixels[pixelOffset++] = pixel;
            }
        }
    }
}
