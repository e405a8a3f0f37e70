/// <summary>
/// Packs source bytes into a channel of destination pixels.
/// </summary>
[Label]
internal sealed class BitPackedSampleReader : Rgb24Converter, IPixelTransform
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BitPackedSampleReader"/> class.
    /// </summary>
    public BitPackedSampleReader()
    {
    }

    /// <summary>
    /// Writes the source bytes into the given channel of the pixels.
    /// </summary>
    /// <param name="channel">The channel index.</param>
    /// <param name="pixels">The destination pixels.</param>
    /// <param name="pixelIndex">The first destination index.</param>
    /// <param name="count">The number of samples.</param>
    /// <param name="source">The source bytes.</param>
    /// <param name="sourceIndex">The first source index.</param>
    /// <param name="sourceLength">The source length.</param>
    public void TransformPixels(int channel, int[] pixels, int pixelIndex, int count, byte[] source, int sourceIndex, int sourceLength)
    {
        if (channel >= 0 && channel < Rgb24Converter.ChannelShifts.Length)
        {
            int shift = Rgb24Converter.ChannelShifts[channel];
            for (int i = 0; i < count; i++)
            {
                byte sample = source[sourceIndex++];
                int pixel = pixels[pixelIndex];
                pixel |= sample << shift;
                pixels[pixelIndex++] = pixel;
            }
        }
    }
}
