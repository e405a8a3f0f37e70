// Accumulates delta-coded RGBA samples and converts premultiplied values to ARGB.
internal sealed class ColorAccumulator : AccumulatorBase
{
    private byte red;
    private byte green;
    private byte blue;
    private byte alpha;

    public ColorAccumulator(int kind, int flags, int prev, IntRect bounds) : base(kind, flags, prev, bounds)
    {
    }

    /// <summary>
    /// Decodes delta samples into ARGB pixels. Each component is a running byte sum that wraps
    /// modulo 256, so 250 plus 10 gives 4. RGBA sits at byte offsets 0 to 3, and each step advances
    /// start by gkh. The totals start from the fields and are stored back at the end, so
    /// consecutive calls continue one sequence until Reset.
    /// </summary>
    protected override void ConvertToArgb(object imagedata, ref int offset, byte[] data, int start, int palbits, int delta)
    {
        int[] destination = (int[])imagedata;
        int accRed = red;
        int accGreen = green;
        int accBlue = blue;
        int accAlpha = alpha;
        int r;
        int g;
        int b;
        for (int i = 0; i < delta; i++)
        {
            accAlpha = (byte)(data[start + 3] + accAlpha);
            accRed = (byte)(data[start] + accRed);
            accGreen = (byte)(data[start + 1] + accGreen);
            accBlue = (byte)(data[start + 2] + accBlue);
            // Premultiplied colour is divided back out by alpha. An alpha of 0 leaves scale at 0,
            // so the pixel becomes 0x00000000. With red 64 and alpha 128, 64 × 1.9921875 + 0.5
            // gives 128.
            double scale = 0;
            if (accAlpha != 0)
            {
                scale = 255d / accAlpha;
            }

            r = (int)((accRed * scale) + 0.5);
            g = (int)((accGreen * scale) + 0.5);
            b = (int)((accBlue * scale) + 0.5);
            // Stored colour can exceed alpha, so results above 255 are clamped: red 200 with alpha
            // 100 gives 510, which becomes 255.
            if (r > 255)
            {
                r = 255;
            }

            if (g > 255)
            {
                g = 255;
            }

            if (b > 255)
            {
                b = 255;
            }

            int pixel = (accAlpha << 24) | (r << 16) | (g << 8) | b;
            destination[offset++] = pixel;
            start += gkh;
        }

        red = (byte)accRed;
        green = (byte)accGreen;
        blue = (byte)accBlue;
        alpha = (byte)accAlpha;
    }

    /// <summary>
    /// Advances the running totals over subsample samples the same way ConvertToArgb does, but
    /// writes no pixels. The next ConvertToArgb call then continues from the advanced totals.
    /// </summary>
    protected override void Accumulate(byte[] b, int lineoffset, int image, int subsample)
    {
        int accRed = red;
        int accGreen = green;
        int accBlue = blue;
        int accAlpha = alpha;
        for (int i = 0; i < subsample; i++)
        {
            accAlpha = (byte)(b[lineoffset + 3] + accAlpha);
            accRed = (byte)(b[lineoffset] + accRed);
            accGreen = (byte)(b[lineoffset + 1] + accGreen);
            accBlue = (byte)(b[lineoffset + 2] + accBlue);
            lineoffset += gkh;
        }

        red = (byte)accRed;
        green = (byte)accGreen;
        blue = (byte)accBlue;
        alpha = (byte)accAlpha;
    }

    protected override void Reset()
    {
        alpha = red = green = blue = 0;
    }
}
