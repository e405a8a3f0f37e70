/// <summary>
/// Decoder for pixels with premultiplied alpha.
/// </summary>
internal sealed class PremultipliedPixelDecoder : PixelDecoderBase
{
    private readonly double _modulus;
    private readonly ByteSource3 _colorType;

    public PremultipliedPixelDecoder(int bitDepth, int pixelBytes, int rowBytes, IntRect imageRectangle, ByteSource3 colorType)
        : base(bitDepth, pixelBytes, rowBytes, imageRectangle)
    {
        _colorType = colorType;
        // 2 to the power of the fourth entry that Complete returns, minus one; an entry of 8 gives
        // 255.
        _modulus = (1 << colorType.Complete()[3]) - 1;
    }

    /// <summary>
    /// Turns premultiplied channels back into straight colour. Each channel is scaled by 255 /
    /// alpha, rounded half up and capped at 255, then packed as alpha, red, green, blue from the
    /// high byte down.
    /// </summary>
    protected override void DecodePixelRow(object elements, ref int index, byte[] source, int sourceIndex, int rowY, int pixelCount)
    {
        var array = (int[]) elements;
        for (int i = 0; i < pixelCount; i++)
        {
            byte[] argb = _colorType.ReadPixel(source, ref sourceIndex);
            byte alpha = argb[3];
            // Fully transparent pixels become 0, which also avoids dividing by zero.
            if (alpha == 0)
            {
                array[index++] = 0;
                continue;
            }
            // Example: alpha 128 and stored red 64 give 64 × 1.992 = 127.5, and adding 0.5 rounds
            // it to 128.
            float ratio = 255/(float) alpha;
            int r = (int) (argb[0]*ratio + .5f);
            int g = (int) (argb[1]*ratio + .5f);
            int b = (int) (argb[2]*ratio + .5f);
            if (r > byte.MaxValue)
            {
                r = byte.MaxValue;
            }

            if (g > byte.MaxValue)
            {
                g = byte.MaxValue;
            }

            if (b > byte.MaxValue)
            {
                b = byte.MaxValue;
            }

            array[index++] = (alpha << 24) | (r << 16) | (g << 8) | b;
        }
    }

    protected override void FinishDecoding()
    {
        _colorType.Complete();
    }

    
    protected override void FeedBytes(byte[] buffer, int offset, int count, int sourceRow)
    {
        _colorType.Feed(buffer, offset, count, sourceRow);
    }
}
