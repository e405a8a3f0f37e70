/*
 * Draws an outline along the edges of masking-colour areas in a raster image. An edge pixel is one
 * that equals the masking colour and has a non-empty 4-neighbour. Each pixel within size*2 of an
 * edge pixel is replaced by the box average of the source over a window of the same radius. The
 * results go into a second buffer, which is saved to destination. Averages read only the source
 * buffer, so overlapping boxes give the same value and scan order does not change the result.
 */
using System;

sealed class OutlineEffect
{
    public OutlineEffect()
    {
    }

    /// <summary>
    /// Reads and writes only within rectangle; width and height come from it, and pixels are
    /// indexed row by row as y * width + x.
    /// </summary>
    public static void ApplyOutline(SelneNo.RasterImage source, SelneNo.RasterImage destination, int size, SelneNo.Rectangle rectangle, SelneNo.Color maskingColor)
    {
        int maskingColorArgb = maskingColor.ToArgb();
        int maskingAlpha = maskingColor.A;
        int maskingRed = maskingColor.R;
        int maskingGreen = maskingColor.G;
        int maskingBlue = maskingColor.B;
        // With a fully transparent masking colour, a pixel is empty when its alpha is 0; otherwise
        // a pixel is empty when it equals the masking colour exactly.
        bool transparent = maskingAlpha == 0;
        int[] sourcePixels = source.LoadArgb32Pixels(rectangle);
        // processedPixels starts with the same rectangle's pixels, so pixels outside every outline
        // box are saved unchanged.
        int[] processedPixels = source.LoadArgb32Pixels(rectangle);
        int height = rectangle.Height;
        int width = rectangle.Width;
        int xBound = width - 1;
        int yBound = height - 1;
        // The window radius is twice size; for example, size 1 gives radius 2, a 5x5 window and
        // largeSize 25 samples.
        int offset = size *2;
        int largeSize = (offset * 2 + 1) * (offset * 2 + 1);
        for (var y = 0; y < height; y++)
        {
            for (var x = 0; x < width; x++)
            {
                int currentFull = y * width;
                int currentPixelIndex = currentFull + x;
                // Neighbour rows and columns are clamped to the image, so on a border the missing
                // neighbour is the pixel itself, which equals the masking colour and counts as
                // empty.
                int topFull = Math.Max(y - 1, 0) * width;
                int bottomFull = Math.Min(y + 1, yBound) * width;
                if (sourcePixels[currentPixelIndex] == maskingColorArgb) 
                {
                    int topPixelIndex = topFull + x;
                    int leftPixelIndex = currentFull + Math.Max(x - 1, 0);
                    int rightPixelIndex = currentFull + Math.Min(x + 1, xBound);
                    int bottomPixelIndex = bottomFull + x;
                    // Neighbours are checked in the order top, left, right, bottom, and the first
                    // non-empty one is kept; only whether one exists is used below.
                    int neighborsPixel = maskingColorArgb;
                    int topPixel = sourcePixels[topPixelIndex];
                    if ((!transparent && topPixel != maskingColorArgb) || (transparent && ((topPixel >> 24) & 0xff) != 0))
                    {
                        neighborsPixel = topPixel;
                    } 
                    else
                    {
                        int leftPixel = sourcePixels[leftPixelIndex];
                        if ((!transparent && leftPixel != maskingColorArgb) || (transparent && ((leftPixel >> 24) & 0xff) != 0))
                        {
                            neighborsPixel = leftPixel;
                        }
                        else
                        {
                            int rightPixel = sourcePixels[rightPixelIndex];
                            if ((!transparent && rightPixel != maskingColorArgb) || (transparent && ((rightPixel >> 24) & 0xff) != 0))
                            {
                                neighborsPixel = rightPixel;
                            }
                            else
                            {
                                int bottomPixel = sourcePixels[bottomPixelIndex];
                                if ((!transparent && bottomPixel != maskingColorArgb) || (transparent && ((bottomPixel >> 24) & 0xff) != 0))
                                {
                                    neighborsPixel = bottomPixel;
                                }
                            }
                        }
                    }

                    if (neighborsPixel != maskingColorArgb)
                    {
                        // The box of target pixels is clipped to the image; for example, an edge
                        // pixel at x 1 with radius 2 covers columns 0 to 3.
                        int iStart = Math.Max(0, y - offset);
                        int iEnd = Math.Min(yBound, y + offset);
                        int jStart = Math.Max(0, x - offset);
                        int jEnd = Math.Min(xBound, x + offset);
                        for (var i = iStart; i <= iEnd; i++)
                        {
                            int iFull = i * width;
                            for (var j = jStart; j <= jEnd; j++)
                            {
                                int pixelIndex = iFull + j;
                                // The sampling window around each target is not clipped; samples
                                // off the image are handled below.
                                int dy = i - offset;
                                int dyBound = i + offset;
                                int dx = j - offset;
                                int dxBount = j + offset;
                                int ta = 0;
                                int tr = 0;
                                int tg = 0;
                                int tb = 0;
                                int notEmpties = 0;
                                for (int k = dy; k <= dyBound; k++)
                                {
                                    int kFull = k * width;
                                    for (int m = dx; m <= dxBount; m++)
                                    {
                                        // Off-image samples count as the masking colour when it
                                        // has nonzero alpha, and as empty otherwise.
                                        if (m < 0 || m > xBound || k < 0 || k > yBound)
                                        {
                                            if (maskingAlpha > 0)
                                            {
                                                tr += maskingRed;
                                                tg += maskingGreen;
                                                tb += maskingBlue;
                                                ta += maskingAlpha;
                                            }
                                            else
                                            {
                                                notEmpties++;
                                            }
                                        }                                           
                                        else
                                        {
                                            int pixel = sourcePixels[kFull + m];
                                            // Inside the image, empty samples occur only with a
                                            // fully transparent masking colour. With nonzero
                                            // masking alpha every sample is summed, so notEmpties
                                            // stays 0 and the scaling below is skipped.
                                            if (pixel == maskingColorArgb && maskingAlpha == 0)
                                            {
                                                notEmpties++;
                                            }
                                            else
                                            {
                                                tr += (pixel >> 16) & 0xff;
                                                tg += (pixel >> 8) & 0xff;
                                                tb += pixel & 0xff;
                                                ta += (pixel >> 24) & 0xff;
                                            }
                                        }
                                    }
                                }

                                int red = 0;
                                int green = 0;
                                int blue = 0;
                                int alpha = 0;

                                // Empty samples take the mean colour of the filled ones, but alpha
                                // is not rescaled, so the outline fades. Example: with 25 samples
                                // and 10 filled with red 200 and alpha 255, tr 2000 becomes 2000 +
                                // 200*15 = 5000, giving red 200 and alpha 2550/25 = 102. An
                                // all-empty window stays 0, a fully transparent pixel.
                                if ((notEmpties > 0) && (notEmpties != largeSize))
                                {
                                    int filledArea = largeSize - notEmpties;
                                    tr += tr / filledArea * notEmpties;
                                    tg += tg / filledArea * notEmpties;
                                    tb += tb / filledArea * notEmpties;
                                }

                                // Integer division truncates each channel; the sums never exceed
                                // 255 per sample, so each result fits in 8 bits.
                                red = tr / largeSize;
                                green = tg / largeSize;
                                blue = tb / largeSize;
                                alpha = ta / largeSize;

                                // Packed back in the same ARGB layout used to unpack the source,
                                // with alpha in the top byte.
                                int argb = (red << 16) | (green << 8) | blue | (alpha << 24);
                                processedPixels[pixelIndex] = argb;
                            }
                        }
                    }
                }
            }
        }

        // The whole processed rectangle is written, both edge boxes and untouched pixels.
        destination.SaveArgb32Pixels(rectangle, processedPixels);
    }
}
