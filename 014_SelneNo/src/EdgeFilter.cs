/*
 * Computes an edge-strength image over a rectangle. It reads the source pixels, applies a 3x3
 * gradient to the lowest byte of each interior pixel's neighbours, stretches the results toward
 * 255 and writes them to the target. The one-pixel border of the rectangle stays zero in the
 * output.
 */
using System;

/// <summary>
/// Edge detect filter
/// </summary>
internal sealed class EdgeFilter
{
    /// <summary>
    /// Applies a filter.
    /// </summary>
    /// <param name="source">Image pixels to process</param>
    /// <param name="target">Result pixels</param>
    /// <param name="area">The rectangular area of the image to process</param>
    public static void ApplyEdgeDetection(
        SelneNo.RasterImage source,
        SelneNo.RasterImage target,
        SelneNo.Rectangle area)
    {
        // Indices are relative to the loaded buffer, not the image. Starting at 1 and stopping one
        // short of Width and Height skips the border, whose neighbours would fall outside the
        // buffer. With Width or Height below 3, no pixel is computed.
        int startX = 1;
        int startY = 1;
        int endX = startX + area.Width - 2;
        int endY = startY + area.Height - 2;
        int stride = area.Width;
        int rowStep = 2;
        int maxValue = 0;

        int[] sourceBuffer = source.LoadArgb32Pixels(area);
        int[] targetBuffer = new int[area.Width * area.Height];
        int sourceIndex = (stride * startY) + startX;
        int targetIndex = (stride * startY) + startX;
        for (int sourceY = startY; sourceY < endY; sourceY++)
        {
            for (int sourceX = startX; sourceX < endX; sourceX++)
            {
                int topLeft = sourceBuffer[sourceIndex - stride - 1] & 0xFF;
                int topRight = sourceBuffer[sourceIndex - stride + 1] & 0xFF;
                int bottomLeft = sourceBuffer[sourceIndex + stride - 1] & 0xFF;
                int bottomRight = sourceBuffer[sourceIndex + stride + 1] & 0xFF;
                int top = sourceBuffer[sourceIndex - stride] & 0xFF;
                int bottom = sourceBuffer[sourceIndex + stride] & 0xFF;
                int right = sourceBuffer[sourceIndex + 1] & 0xFF;
                int left = sourceBuffer[sourceIndex - 1] & 0xFF;
                // This is the sum of the absolute vertical and horizontal differences. Example: if
                // the left and middle columns are 0 and the right column is 255, the first term is
                // 0 and the second is 1020, which is clamped to 255 below.
                int gradient = Math.Abs(topLeft + topRight - bottomLeft - bottomRight + (2 * (top - bottom)))
                    + Math.Abs(topRight + bottomRight - topLeft - bottomLeft + (2 * (right - left)));
                int value = Math.Min(255, gradient);
                if (value > maxValue)
                {
                    maxValue = value;
                }

                targetBuffer[targetIndex] = SelneNo.Color.FromArgb(value, value, value).ToArgb();
                sourceIndex++;
                targetIndex++;
            }

            // Two steps move from the last interior pixel of one row past its right border and the
            // next row's left border.
            sourceIndex += rowStep;
            targetIndex += rowStep;
        }

        if (maxValue != 255 && maxValue != 0)
        {
            // Stretching is skipped when nothing was found or the peak is already 255. Example: if
            // the peak is 100, scale is 2.55 and an intensity of 40 becomes 102.
            double scale = 255d / maxValue;
            targetIndex = stride;
            for (int targetY = startY; targetY < endY; targetY++)
            {
                targetIndex++;
                for (int targetX = startX; targetX < endX; targetX++)
                {
                    int intensity = targetBuffer[targetIndex] & 0xFF;
                    int scaled = (int)(scale * intensity);
                    targetBuffer[targetIndex] = SelneNo.Color.FromArgb(scaled, scaled, scaled).ToArgb();
                    targetIndex++;
                }

                targetIndex++;
            }
        }

        target.SaveArgb32Pixels(area, targetBuffer);
    }
}
