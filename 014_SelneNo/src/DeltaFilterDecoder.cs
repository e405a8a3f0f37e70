/*
 * Decodes rows where each pixel is stored as per-channel differences from the previous pixel, in
 * B, G, R, A byte order. The running channel values live in the last* fields between calls, so a
 * row split over several WritePixels or CopyPixels calls carries on from where the previous call
 * stopped. BeginRow sets them back to zero at the start of each row. CopyPixels advances the same
 * running values without writing output.
 */
using SelneNo;

internal sealed class DeltaFilterDecoder : Argb32RowDecoder
{
    private byte lastBlue;
    private byte lastGreen;
    private byte lastRed;
    private byte lastAlpha;

    public DeltaFilterDecoder(int sourceLineBytes, int targetLineBytes, int pixelBytes, Rectangle region)
        : base(sourceLineBytes, targetLineBytes, pixelBytes, region)
    {
    }

    /// <summary>
    /// The conversion method.
    /// </summary>
    /// <param name="target">Target memory buffer</param>
    /// <param name="dstOffset">Offset in target buffer</param>
    /// <param name="source">Source memory buffer</param>
    /// <param name="sourceOffset">Offset in source buffer</param>
    /// <param name="sourceLength">Source length</param>
    /// <param name="pixelsCount">Pixels count to convert</param>
    protected override void WritePixels(object target, ref int dstOffset, byte[] source, int sourceOffset, int sourceLength, int pixelsCount)
    {            
        var pixels = (int[])target;
        int blue = this.lastBlue;
        int green = this.lastGreen;
        int red = this.lastRed;
        int alpha = this.lastAlpha;

        for (int i = 0; i < pixelsCount; i++)
        {
            // The byte cast makes each sum wrap modulo 256. For example, a previous blue of 250
            // plus a delta of 10 gives 4.
            blue = (byte)(source[sourceOffset] + blue);
            green = (byte)(source[sourceOffset + 1] + green);
            red = (byte)(source[sourceOffset + 2] + red);
            alpha = (byte)(source[sourceOffset + 3] + alpha);

            // Packs alpha into bits 24 to 31, blue into 16 to 23, green into 8 to 15 and red into
            // 0 to 7. An alpha of 128 or more makes the int negative.
            var pixel = (alpha << 24) | (blue << 16) | (green << 8) | red;

            pixels[dstOffset++] = pixel;

            // Steps by bytesPerPixel but reads only the first four bytes, so any extra bytes per
            // pixel are skipped.
            sourceOffset += bytesPerPixel;
        }

        // save last values
        this.lastBlue = (byte)blue;
        this.lastGreen = (byte)green;
        this.lastRed = (byte)red;
        this.lastAlpha = (byte)alpha;
    }

    /// <summary>
    /// Resets the last known color values.
    /// </summary>
    protected override void BeginRow()
    {
        this.lastBlue = 0;
        this.lastGreen = 0;
        this.lastRed = 0;
        this.lastAlpha = 0;
    }

    /// <summary>
    /// The arithmetic must stay identical to WritePixels; otherwise pixels decoded after this call
    /// would start from different running values. The dstOffset parameter is not read.
    /// </summary>
    protected override void CopyPixels(byte[] source, int sourceOffset, int dstOffset, int pixelsCount)
    {            
        int blue = this.lastBlue;
        int green = this.lastGreen;
        int red = this.lastRed;
        int alpha = this.lastAlpha;

        for (int i = 0; i < pixelsCount; i++)
        {
            blue = (byte)(source[sourceOffset] + blue);
            green = (byte)(source[sourceOffset + 1] + green);
            red = (byte)(source[sourceOffset + 2] + red);
            alpha = (byte)(source[sourceOffset + 3] + alpha);

            sourceOffset += bytesPerPixel;
        }

        this.lastBlue = (byte)blue;
        this.lastGreen = (byte)green;
        this.lastRed = (byte)red;
        this.lastAlpha = (byte)alpha;
    }
}
