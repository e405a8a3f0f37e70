/// <summary>
/// Converts premultiplied four-byte pixels into packed 32-bit integers. CopyPixels hands source
/// rows to the IPaletteSource and BeginRow flushes it. WritePixels reads one four-byte group per
/// target pixel from it and writes into the int array passed as sourceData. Byte 3 is alpha: zero
/// gives 0; otherwise bytes 0 to 2 are multiplied by 255 over alpha, rounded, capped at 255 and
/// placed at bits 16, 8 and 0 under alpha. For alpha 128, a byte of 64 becomes 128.
/// </summary>
internal sealed class UnpremultiplyingDecoder : BitPackedPixelWriter
{
    private readonly double _scaleRatio;
    private readonly IPaletteSource _alphaBytes;

    public UnpremultiplyingDecoder(int width, int height, int pixelSize, SelneNo.Rectangle targetRectangle, IPaletteSource deinterlacer)
        : base(width, height, pixelSize, targetRectangle)
    {
        this._alphaBytes = deinterlacer;
        this._scaleRatio = (int)(1 << deinterlacer.GetPalette()[3]) - 1;
    }

    protected override void WritePixels(object sourceData, ref int destinationIndex, byte[] sourceRow,
        int sourceStartIndex, int sourceStridePixelCount, int targetWidthPixels)
    {
        int[] argb32BppPalette = (int[])sourceData;
        for (int i = 0; i < targetWidthPixels; i++)
        {
            byte[] bgra = this._alphaBytes.Read(sourceRow, ref sourceStartIndex);
            byte alpha = bgra[3];
            if (alpha == 0)
            {
                argb32BppPalette[destinationIndex++] = 0x00000000;
                continue;
            }
            
            float alphaScale = (255f / alpha);
            int red = (int)((bgra[0] * alphaScale) + .5f);
            int green = (int)((bgra[1] * alphaScale) + .5f);
            int blue = (int)((bgra[2] * alphaScale) + .5f);
            
            if(red > 255) red = 255;
            if(green > 255) green = 255;
            if(blue > 255) blue = 255;
            if(alpha > 255) alpha = 255;
            int a = alpha << 24;
            int r = red << 16;
            int g = green << 8;
            int b = blue;
            int target = a | r | g | b;
            argb32BppPalette[destinationIndex++] = target;
        }
    }

    protected override void BeginRow()
    {
        this._alphaBytes.Flush();
    }

    protected override void CopyPixels(byte[] source, int startIndex, int stride, int count)
    {
        this._alphaBytes.Write(source, startIndex, stride, count);
    }
}
