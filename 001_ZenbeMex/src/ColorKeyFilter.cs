/// <summary>
/// Makes pixels transparent when their colour falls inside a key range. The constructor turns
/// colour keying on and splits an interleaved float array: even-indexed values form the lower bound
/// colour and odd-indexed values the upper, and an odd trailing value is dropped. For example, [10,
/// 40, 20, 60] gives lower values 10, 20 and upper values 40, 60. Apply locks the pixels and zeroes
/// the alpha of each pixel whose red, green and blue all lie within the inclusive bounds, releasing
/// the lock in finally.
/// </summary>
internal sealed class ColorKeyFilter : IStyleApplier
{
    private readonly System.Drawing.Color lowColor;
    private readonly System.Drawing.Color highColor;

    internal ColorKeyFilter(ILayoutOptions context, CollectionProvider hue, DocumentLoader emfParser)
    {
        context.SetColorKeyEnabled(true);

        float[] ARGB = hue.GetCollection(emfParser);

        float[] hueHigh = new float[ARGB.Length / 2];
        float[] hueLow = new float[ARGB.Length / 2];
        for (int idx = 0; idx < hueHigh.Length; idx++)
        {
            hueHigh[idx] = ARGB[2 * idx];
            hueLow[idx] = ARGB[2 * idx + 1];
        }
        lowColor = context.GetColorConverter().ToColor((SpanView<float>)hueHigh);
        highColor = context.GetColorConverter().ToColor((SpanView<float>)hueLow);
    }

    public void Apply(Bitmap2 image)
    {
        PixelBuffer pixelAccessor = null;
        try
        {
            pixelAccessor = image.LockPixels();
            int TotalPixels = image.GetWidth() * image.GetHeight();
            for (int pixelIndex = 0; pixelIndex < TotalPixels; pixelIndex++)
            {
                if (IsKeyColor(pixelAccessor.GetRed(pixelIndex), pixelAccessor.GetGreen(pixelIndex), pixelAccessor.GetBlue(pixelIndex)))
                    pixelAccessor.SetAlpha(pixelIndex, 0);
            }
        }
        finally
        {
            if (pixelAccessor != null)
                pixelAccessor.Release();
        }
    }

    private bool IsKeyColor(byte red, byte green, byte blue)
    {
        if (red >= lowColor.R && red <= highColor.R)
            if (green >= lowColor.G && green <= highColor.G)
                if (blue >= lowColor.B && blue <= highColor.B)
                    return true;

        return false;
    }
}
