/*
 * Softens the edges of transparent areas inside rect. Each pixel exactly equal to the transparent
 * color that has a non-transparent pixel directly above, left, right or below becomes a seed.
 * Every pixel within 2 × thickness of a seed is replaced by the box average of the window around
 * it. Averages are always taken from the untouched pixels array and written to output, which
 * starts as a copy of dest, so earlier results never feed later ones; the result is saved into
 * image, not dest.
 */
using SelneNo;
using System;

internal sealed class PixelSmoothingFilter
{
    public static void ApplySmoothing(SelneNo.RasterImage dest, SelneNo.RasterImage image, int thickness, SelneNo.Rectangle rect, SelneNo.Color transparentColor)
    {
        int transparentArgb = transparentColor.ToArgb();
        int transparentAlpha = transparentColor.A;
        // When the transparent color has zero alpha, any pixel with non-zero alpha counts as
        // opaque. Otherwise any pixel that differs from the exact transparent ARGB does.
        bool isClear = transparentAlpha == 0;
        int[] pixels = dest.LoadArgb32Pixels(rect);
        int[] output = dest.LoadArgb32Pixels(rect);
        int height = rect.Height;
        int width = rect.Width;
        int lastColumn = width - 1;
        int lastRow = height - 1;
        int radius = thickness * 2;
        // With thickness 1 the radius is 2 and the window is 5 × 5 = 25 pixels.
        int windowArea = (radius * 2 + 1) * (radius * 2 + 1);
        int fillRed = transparentColor.R;
        int fillGreen = transparentColor.G;
        int fillBlue = transparentColor.B;
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                int rowStart = i * width;
                int index = rowStart + j;
                // Row and column indices are clamped at the edges, so an edge pixel compares with
                // itself there and that side never finds a neighbour.
                int prevRowStart = Math.Max(i - 1, 0) * width;
                int nextRowStart = Math.Min(i + 1, lastRow) * width;
                if (pixels[index] != transparentArgb)
                {
                    continue;
                }
                int topIndex = prevRowStart + j;
                int leftIndex = rowStart + Math.Max(j - 1, 0);
                int rightIndex = rowStart + Math.Min(j + 1, lastColumn);
                int bottomIndex = nextRowStart + j;
                int neighbor = transparentArgb;
                int top = pixels[topIndex];
                if ((!isClear && top != transparentArgb) || (isClear && ((uint)(top >> 24) & 0xFFu) != 0))
                {
                    neighbor = top;
                }
                else
                {
                    int left = pixels[leftIndex];
                    if ((!isClear && left != transparentArgb) || (isClear && ((uint)(left >> 24) & 0xFFu) != 0))
                    {
                        neighbor = left;
                    }
                    else
                    {
                        int right = pixels[rightIndex];
                        if ((!isClear && right != transparentArgb) || (isClear && ((uint)(right >> 24) & 0xFFu) != 0))
                        {
                            neighbor = right;
                        }
                        else
                        {
                            int bottom = pixels[bottomIndex];
                            if ((!isClear && bottom != transparentArgb) || (isClear && ((uint)(bottom >> 24) & 0xFFu) != 0))
                            {
                                neighbor = bottom;
                            }
                        }
                    }
                }
                // A transparent pixel with no opaque 4-neighbour is not a seed.
                if (neighbor == transparentArgb)
                {
                    continue;
                }
                // Every pixel in the square around the seed, clipped to rect, is recomputed,
                // opaque ones included. Pixels reached from several seeds get the same value each
                // time.
                int startRow = Math.Max(0, i - radius);
                int endRow = Math.Min(lastRow, i + radius);
                int startColumn = Math.Max(0, j - radius);
                int endColumn = Math.Min(lastColumn, j + radius);
                for (int k = startRow; k <= endRow; k++)
                {
                    int targetRowStart = k * width;
                    for (int l = startColumn; l <= endColumn; l++)
                    {
                        int target = targetRowStart + l;
                        int windowTop = k - radius;
                        int windowBottom = k + radius;
                        int windowLeft = l - radius;
                        int windowRight = l + radius;
                        int sumRed = 0;
                        int sumGreen = 0;
                        int sumBlue = 0;
                        int sumAlpha = 0;
                        int skipped = 0;
                        for (int m = windowTop; m <= windowBottom; m++)
                        {
                            int sampleRowStart = m * width;
                            for (int n = windowLeft; n <= windowRight; n++)
                            {
                                // Window cells outside rect count as the transparent color if it
                                // has alpha, and are skipped otherwise.
                                if (n < 0 || n > lastColumn || m < 0 || m > lastRow)
                                {
                                    if (transparentAlpha > 0)
                                    {
                                        sumRed += fillRed;
                                        sumGreen += fillGreen;
                                        sumBlue += fillBlue;
                                        sumAlpha += transparentAlpha;
                                    }
                                    else
                                    {
                                        skipped++;
                                    }
                                    continue;
                                }
                                int sample = pixels[sampleRowStart + n];
                                // Cells equal to a fully transparent color are skipped rather than
                                // averaged in.
                                if (sample == transparentArgb && transparentAlpha == 0)
                                {
                                    skipped++;
                                    continue;
                                }
                                sumRed += (sample >> 16) & 0xFF;
                                sumGreen += (sample >> 8) & 0xFF;
                                sumBlue += sample & 0xFF;
                                sumAlpha += (sample >> 24) & 0xFF;
                            }
                        }
                        int red = 0;
                        int green = 0;
                        int blue = 0;
                        int alpha = 0;
                        // Skipped cells are filled with the mean color of the counted cells so
                        // they do not darken the result. E.g. with 25 cells, 5 skipped and sumRed
                        // 2000 over 20 counted, the sum becomes 2000 + 100 × 5 = 2500 and red is
                        // 100. Alpha is not compensated, so skipped cells pull it toward 0; if
                        // every cell is skipped, all sums stay 0 and the pixel becomes 0.
                        if (skipped > 0 && skipped != windowArea)
                        {
                            int counted = windowArea - skipped;
                            sumRed += sumRed / counted * skipped;
                            sumGreen += sumGreen / counted * skipped;
                            sumBlue += sumBlue / counted * skipped;
                        }
                        // Integer division truncates each channel.
                        red = sumRed / windowArea;
                        green = sumGreen / windowArea;
                        blue = sumBlue / windowArea;
                        alpha = sumAlpha / windowArea;
                        // Alpha is shifted into the top byte, so alpha values of 128 or more make
                        // the int negative, which is the usual ARGB int form.
                        int value = (red << 16) | (green << 8) | blue | (alpha << 24);
                        output[target] = value;
                    }
                }
            }
        }
        image.SaveArgb32Pixels(rect, output);
    }
}
