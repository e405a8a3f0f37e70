/*
 * Accumulates pixels into a buffer that uses five bytes per pixel and covers the calculation area.
 * The first Blend call allocates the buffer and copies colorBuffer in, starting at sourceOffset
 * and wrapping at rect's right edge. Later calls mix colorBuffer over the stored pixels using the
 * opacity's alpha, scaled by a fifth source channel when one is present. Opacity must be set
 * before the first Blend, and targetOffset is unused in both overloads.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed partial class TileSurface : IRenderOptions2
{
    private PsdChannelInfo[] tiles;

    /// <summary>
    /// Bytes per row at five per pixel; an area 100 pixels wide gives 500.
    /// </summary>
    private readonly int rowStride;

    private byte[] pixels;

    private Rectangle area;

    public TileSurface(Rectangle calculationArea)
    {
        this.area = calculationArea;
        this.rowStride = calculationArea.Width * 5;
    }

    public PsdChannelInfo[] Tiles()
    {
        return tiles;
    }

    public void SetTiles(PsdChannelInfo[] value)
    {
        tiles = value;
    }

    public byte[] Pixels()
    {
        return pixels;
    }

    public ImageSource Opacity()
    {
        return opacity;
    }

    public void SetOpacity(ImageSource value)
    {
        opacity = value;
    }

    public void Blend(Rectangle rect, byte[] colorBuffer, Point sourceOffset, Point targetOffset)
    {
        if (pixels == null)
        {
            pixels = new byte[this.rowStride * area.Height];
            int channelCount = opacity.GetChannelCount();
            // The offset and the row wrap use the stride, so rect may be narrower than the area.
            int target = sourceOffset.Y * this.rowStride + sourceOffset.X * 5;
            int column = sourceOffset.X;
            int source = 0;
            // Copying stops at the end of either buffer, so a short colorBuffer leaves the
            // remaining pixels zero.
            while (target < pixels.Length && source < colorBuffer.Length)
            {
                pixels[target] = colorBuffer[source];
                pixels[target + 1] = colorBuffer[source + 1];
                pixels[target + 2] = colorBuffer[source + 2];
                pixels[target + 3] = colorBuffer[source + 3];
                // With four or fewer channels the fifth byte becomes 255. The source advances by
                // the full channel count, so channels past the fifth are skipped.
                pixels[target + 4] = channelCount > 4 ? colorBuffer[source + 4] : (byte)255;
                target += 5;
                source += channelCount;
                // After the pixel at rect.Right - 1, the column returns to rect.Left and target
                // jumps over the rest of the row. For example, an area 10 wide with a rect 4 wide
                // skips (10 - 4) * 5 = 30 bytes.
                if (++column == rect.Right)
                {
                    column = rect.Left;
                    target += this.rowStride - rect.Width * 5;
                }
            }
            return;
        }

        // Later calls place rect at its own X and walk rows Top to Bottom, ignoring sourceOffset.
        // Only the first four bytes of each pixel change; the fifth keeps the value from the first
        // call.
        int columnOffset = rect.X * 5;
        byte alpha = opacity.GetAlpha();
        int channels = opacity.GetChannelCount();
        int sourceIndex = 0;
        for (int row = rect.Top; row < rect.Bottom; row++)
        {
            int targetIndex = this.rowStride * row + columnOffset;
            for (int column = 0; column < rect.Width; targetIndex += 5, column++)
            {
                byte newFirst = colorBuffer[sourceIndex++];
                byte newSecond = colorBuffer[sourceIndex++];
                byte newThird = colorBuffer[sourceIndex++];
                byte newFourth = colorBuffer[sourceIndex++];
                byte weight = alpha;
                if (channels > 4)
                {
                    // A fifth source byte scales the alpha. For example, 128 with alpha 255 gives
                    // 128, and 128 with alpha 128 gives round(64.25) = 64.
                    weight = (byte)System.Math.Round(colorBuffer[sourceIndex++] * alpha / 255d);
                }
                byte oldFirst = pixels[targetIndex];
                byte oldSecond = pixels[targetIndex + 1];
                byte oldThird = pixels[targetIndex + 2];
                byte oldFourth = pixels[targetIndex + 3];
                if (weight == 0)
                {
                    pixels[targetIndex] = oldFirst;
                    pixels[targetIndex + 1] = oldSecond;
                    pixels[targetIndex + 2] = oldThird;
                    pixels[targetIndex + 3] = oldFourth;
                }
                else if (weight == 255)
                {
                    pixels[targetIndex] = newFirst;
                    pixels[targetIndex + 1] = newSecond;
                    pixels[targetIndex + 2] = newThird;
                    pixels[targetIndex + 3] = newFourth;
                }
                else
                {
                    // Each term is truncated by integer division. For example, weight 128, new 200
                    // and old 100 give 100 + 49 = 149.
                    pixels[targetIndex] = (byte)(newFirst * weight / 255 + oldFirst * (255 - weight) / 255);
                    pixels[targetIndex + 1] = (byte)(newSecond * weight / 255 + oldSecond * (255 - weight) / 255);
                    pixels[targetIndex + 2] = (byte)(newThird * weight / 255 + oldThird * (255 - weight) / 255);
                    pixels[targetIndex + 3] = (byte)(newFourth * weight / 255 + oldFourth * (255 - weight) / 255);
                }
            }
        }
    }

    /// <summary>
    /// The appearance argument is ignored; this overload behaves exactly like the four-argument
    /// Blend.
    /// </summary>
    public void Blend(Rectangle rect, byte[] colorBuffer, Point sourceOffset, Point targetOffset, EntityAppearance appearance)
    {
        Blend(rect, colorBuffer, sourceOffset, targetOffset);
    }
}
