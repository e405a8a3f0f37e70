/// <summary>
/// Spreads one fixed-point position, which has 16 fractional bits, over two neighbouring pixels
/// with complementary weights. PlotForward writes a length of 1 on one line, and PlotBackward
/// passes end - start in that slot.
/// </summary>
internal sealed class BlendedPixelRenderer : PixelRendererBase
{
    public BlendedPixelRenderer() { }

    public override int PlotForward(int line, int position, int end, int coverage)
    {
        // Adding 32768 (half a pixel) rounds the position. For example, 2.5 (0x28000) becomes
        // 0x30000, so pixel 3 is weighted by fraction 0 and pixel 2 by 255.
        position += 32768;
        int pixel = position >> 16;
        int fraction = (byte)(position >> 8);
        uint alpha = (uint)ColorMath.n(fraction, coverage);

        if (alpha != 0)
        {
            this.d().zU2iFd(pixel, line, 1, (byte)alpha);
        }
        alpha = (uint)ColorMath.n(255 - fraction, coverage);
        if (alpha != 0)
        {
            this.d().zU2iFd(pixel - 1, line, 1, (byte)alpha);
        }

        // The half pixel is taken back off, so the caller gets back the same position.
        return position - 32768;
    }

    public override int PlotBackward(int start, int end, int position, int coverage)
    {
        position += 32768;
        int pixel = position >> 16;
        // The top fractional byte is used directly as the weight for pixel, and 255 minus it is
        // the weight for pixel - 1.
        int alpha = (byte)(position >> 8);

        if (alpha != 0)
        {
            this.d().zU2iFd(pixel, start, end - start, (byte)alpha);
        }

        alpha = 255 - alpha;

        if (alpha != 0)
        {
            this.d().zU2iFd(pixel - 1, start, end - start, (byte)alpha);
        }

        return position - 32768;
    }
}
