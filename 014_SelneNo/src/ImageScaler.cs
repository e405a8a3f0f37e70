/// <summary>
/// Resamples packed 32-bit ARGB pixels bilinearly, one target row at a time. RowScaler maps each
/// target pixel to a fractional source position using the shared ScaleContext and blends the four
/// surrounding source pixels channel by channel with Interpolate. Before blending, fully
/// transparent neighbours are replaced by the average of the visible ones from TryGetAverageColor,
/// so their RGB values do not bleed into the result. Near the end of the source buffer, the nearest
/// pixel is copied instead of blended.
/// </summary>
internal sealed class ImageScaler : ResizingFilterBase
{
    /// <summary>
    /// Takes the byte at the given shift from each corner (24 alpha, 16 red, 8 green, 0 blue). It
    /// blends each column vertically by fractionY, then blends the columns horizontally by
    /// fractionX. Example: corners 0, 255, 0, 255 with fractionX 0.25 give 0.75 * 0 + 0.25 * 255 =
    /// 63.75.
    /// </summary>
    private static double Interpolate(int topLeft, int topRight, int bottomLeft, int bottomRight, double fractionX, double fractionY, int shift)
    {
        byte topLeftValue = (byte) (topLeft >> shift);
        byte topRightValue = (byte) (topRight >> shift);
        byte bottomLeftValue = (byte) (bottomLeft >> shift);
        byte bottomRightValue = (byte) (bottomRight >> shift);
        return (1 - fractionX) * (topLeftValue * (1 - fractionY) + bottomLeftValue * fractionY) + fractionX * (topRightValue * (1 - fractionY) + bottomRightValue * fractionY);
    }

    /// <summary>
    /// Returns true only when some, but not all, colors have alpha 0; otherwise average stays -1.
    /// Every pixel with nonzero alpha counts as visible, including partly transparent ones.
    /// </summary>
    private bool TryGetAverageColor(int[] colors, out int average) 
    {
        int       count;
        int       transparentCount;
        int       j;
        int       greenSum;
        int       i;
        int       alphaSum;
        int       blueSum;
        int       redSum;
        byte[]    alphas;
        int opaqueCount;
        bool      found = false;
        average = -1;
        count = colors.Length;
        alphas = new byte[count];
        transparentCount = 0;
        byte alpha=0;
        byte red=0;
        byte green=0;
        byte blue=0;
        for (i = 0; i < count; ++i)
        {
            alphas[i] = (byte) (colors[i] >> 24);
            if (alphas[i] == 0)
            {
                ++transparentCount;
            }
        }

        if (transparentCount > 0 && transparentCount < count)
        {
            found = true;
            alphaSum = 0;
            redSum = 0;
            greenSum = 0;
            blueSum = 0;
            for (j = 0; j < count; ++j)
            {
                if (alphas[j] > 0)
                {
                    int redValue = (colors[j] >> 16) & 0xFF;
                    int greenValue = (colors[j] >> 8) & 0xFF;
                    int blueValue = colors[j] & 0xFF;
                    alphaSum += alphas[j];
                    redSum += redValue;
                    greenSum += greenValue;
                    blueSum += blueValue;
                }
            }

            // This count is never zero here, because the guard above requires at least one visible
            // color.
            opaqueCount = count - transparentCount;
            // Each transparent slot is filled with the truncated visible mean before dividing by
            // the full count, so the result is close to the visible mean. Example: visible reds
            // 100 and 201 plus two transparent give 301 + 150 * 2 = 601, and 601 / 4 = 150.
            alphaSum += alphaSum / opaqueCount * transparentCount;
            redSum += redSum / opaqueCount * transparentCount;
            greenSum += greenSum / opaqueCount * transparentCount;
            blueSum += blueSum / opaqueCount * transparentCount;
            alpha= (byte) (alphaSum / count);
            red= (byte) (redSum / count);
            green= (byte) (greenSum / count);
            blue= (byte) (blueSum / count);
            // Packing an alpha of 128 or more sets the sign bit; the int still holds the same four
            // channel bytes.
            average = (alpha << 24) | (red << 16) | (green << 8) | blue;
        }

        return found;
    }


    private sealed class RowScaler
    {
        /// <summary>
        /// Source pixels read by ScaleRow through raw indexing; the bounds checks below compare
        /// against context.Source.Length.
        /// </summary>
        public unsafe int*    pixels;
        public ImageScaler.ScaleContext context;

        internal unsafe void ScaleRow(int row)
        {
            double  fractionX;
            int     sourceX;
            int     sourceY;
            int     index;
            double  fractionY;
            int     topLeft;
            int     topRight;
            int     bottomLeft;
            int     bottomRight;
            int     x;
            int     averageColor;
            // Start of this row in the target buffer, measured in elements.
            int     rowOffset = row * context.Stride;
            for (x = 0; x < context.TargetWidth; ++x)
            {
                // Maps the pixel centre into source space. Example: ScaleX 2, zero pads and
                // offset, and x 3 give 2 * 3.5 = 7.0, so sourceX is 7 and fractionX is 0.
                double positionX = context.ScaleX * (x + context.LeftPad + context.RightPad + 0.5) - context.OffsetX;
                double positionY = context.ScaleY * (row + context.TopPad + context.BottomPad + 0.5) - context.OffsetY;
                // For non-negative positions, the truncating cast acts as a floor, keeping each
                // fraction in [0, 1).
                sourceX = (int) positionX;
                sourceY = (int) positionY;
                fractionX = positionX - sourceX;
                fractionY = positionY - sourceY;
                index = sourceY * context.SourceWidth + sourceX;
                // A 2x2 block needs index + SourceWidth + 1 inside the source. When it does not
                // fit, one pixel is copied unblended, and an index past the end is clamped to the
                // last element.
                if (index + context.SourceWidth + 1 >= context.Source.Length)
                {
                    if (index >= context.Source.Length)
                    {
                        index = context.Source.Length - 1;
                    }

                    context.Target.GetData()[x + rowOffset] = pixels[index];
                }
                else
                {
                    topLeft = pixels[index];
                    topRight = pixels[index + 1];
                    index += context.SourceWidth;
                    bottomLeft = pixels[index];
                    bottomRight = pixels[index + 1];
                    byte topRightAlpha;
                    byte bottomLeftAlpha;
                    byte bottomRightAlpha;
                    // Substitution happens only when the 2x2 block mixes transparent and visible
                    // pixels.
                    if (context.Scaler.TryGetAverageColor(new[]
                        {
                            topLeft, topRight, bottomLeft, bottomRight
                        }, out averageColor))
                    {
                        byte topLeftAlpha = (byte) (topLeft >> 24);
                        topRightAlpha = (byte) (topRight >> 24);
                        bottomLeftAlpha = (byte) (bottomLeft >> 24);
                        bottomRightAlpha = (byte) (bottomRight >> 24);
                        if (topLeftAlpha == 0)
                        {
                            topLeft = averageColor;
                        }

                        if (topRightAlpha == 0)
                        {
                            topRight = averageColor;
                        }

                        if (bottomLeftAlpha == 0)
                        {
                            bottomLeft = averageColor;
                        }

                        if (bottomRightAlpha == 0)
                        {
                            bottomRight = averageColor;
                        }
                    }

                    // Each channel is blended separately, truncated to an int, and repacked into
                    // ARGB order.
                    double alpha = ImageScaler.Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 24);
                    double red = ImageScaler.Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 16);
                    double green = ImageScaler.Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 8);
                    double blue = ImageScaler.Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 0);
                    context.Target.GetData()[x + rowOffset] = (int) alpha << 24 | (int) red << 16 | (int) green << 8 | (int) blue;
                }
            }
        }
    }

    /// <summary>
    /// Per-scale parameters shared by RowScaler. Stride is the length of one target row and
    /// SourceWidth that of one source row, both in elements.
    /// </summary>
    private sealed class ScaleContext
    {
        public int[]    Source;
        public ImageScaler    Scaler;
        public int      Stride;
        public double   ScaleX;
        public int      LeftPad;
        public int      RightPad;
        public int      OffsetX;
        public double   ScaleY;
        public int      TopPad;
        public int      BottomPad;
        public int      OffsetY;
        public int      SourceWidth;
        public SizedBuffer<int> Target;
        public int      TargetWidth;
    }
}
