/*
 * Applies a square median filter to packed 32-bit pixels. Rows of the bounds run in parallel, and
 * each pixel collects the red, green and blue bytes of its neighbours that lie inside the image
 * into per-row stack buffers. SelectNth then picks the middle byte of each channel. The source
 * alpha byte is kept, and output goes to a separate target list so neighbour reads never see
 * filtered values.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SelneNo.ImageFilters.FilterOptions;
using SelneNo;

internal sealed class MedianFilter : PixelBufferSource
{
    protected override void MergePixels(IList<int> source, IList<int> target)
    {
        MedianFilterOptions options = (MedianFilterOptions)this.GetOptions();
        int kernelWidth, kernelHeight, regionWidth, regionHeight;
        Rectangle bounds = this.GetBounds();
        regionWidth = bounds.Width;
        regionHeight = bounds.Height;
        int imageWidth = bounds.Width;
        // The height comes from the list length, so the source must hold whole rows of the bounds
        // width; for example, 1200 entries with width 40 give 30 rows.
        int imageHeight = source.Count / imageWidth;
        kernelWidth = options.Size;
        kernelHeight = options.Size;
        // For size 5, left is -2 and right is 3, covering offsets -2..2; for an even size 4 the
        // span is -2..1, off centre by one.
        int kernelLeft = -(kernelWidth / 2);
        int kernelTop = -(kernelHeight / 2);
        int kernelRight = kernelLeft + kernelWidth;
        int kernelBottom = kernelTop + kernelHeight;
        int windowArea = kernelWidth * kernelHeight;
        int baseOffset = 0;
        // Offset from a pixel to the top-left corner of its window; with width 100 and size 3 this
        // is -101.
        int startIndex = kernelTop * imageWidth + kernelLeft;
        Parallel.For(0, regionHeight, (y) =>
        {
            unsafe
            {
                // Allocated inside the lambda, so each parallel row gets its own buffers, which
                // are reused for every x in that row.
                byte* red = stackalloc byte[windowArea];
                byte* green = stackalloc byte[windowArea];
                byte* blue = stackalloc byte[windowArea];
                int rowOffset = y * imageWidth;
                int targetRow = baseOffset + rowOffset;
                int sourceRow = startIndex + rowOffset;
                for (int x = 0; x < regionWidth; x++)
                {
                    int column = x;
                    int index = sourceRow + column;
                    int count = 0, dy, position, dx, pixel, half, original;
                    for (dy = kernelTop; dy < kernelBottom; dy++)
                    {
                        position = y + dy;
                        if (position >= 0 && position < imageHeight)
                        {
                            for (dx = kernelLeft; dx < kernelRight; dx++)
                            {
                                position = x + dx;
                                if (position >= 0 && position < imageWidth)
                                {
                                    // index + (dx - kernelLeft) equals (y+dy)*imageWidth + x+dx,
                                    // and it is read only after both coordinates pass the range
                                    // checks.
                                    pixel = source[index + (dx - kernelLeft)];
                                    red[count] = (byte)((pixel >> 16) & 255);
                                    green[count] = (byte)((pixel >> 8) & 255);
                                    blue[count] = (byte)(pixel & 255);
                                    count++;
                                }
                            }
                        }

                        // Advances on every dy, even for rows outside the image, so index stays
                        // aligned with the next window row.
                        index += imageWidth;
                    }

                    // At edges fewer samples exist; for size 3 a corner gives count 4 and half 2,
                    // so the upper of the two middle values is taken.
                    half = count >> 1;
                    byte medianRed = SelectNth(red, 0, count - 1, half);
                    byte medianGreen = SelectNth(green, 0, count - 1, half);
                    byte medianBlue = SelectNth(blue, 0, count - 1, half);
                    position = targetRow + x;
                    original = source[position];
                    // Shifting right then left by 24 keeps only the original top byte and clears
                    // the colour bits before the medians are OR-ed in.
                    target[position] = ((original >> 24) << 24) | (medianRed << 16) | (medianGreen << 8) | medianBlue;
                }
            }
        });
    }

    /// <summary>
    /// Quickselect with a three-way partition around the middle element, reordering data in place.
    /// After a pass, values below the pivot lie in [left, lower), equal ones in [lower, upper] and
    /// larger ones above upper. If nth falls in the equal band the pivot is the answer; otherwise
    /// the range narrows to the side holding nth.
    /// </summary>
    private static unsafe byte SelectNth(byte* data, int left, int right, int nth)
    {
        int current, upper, lower;
        byte value, pivot;
        for (; ; )
        {
            pivot = data[(left + right) >> 1];
            lower = left;
            current = left;
            upper = right;
            while (current <= upper)
            {
                value = data[current];
                if (value < pivot)
                {
                    data[current] = data[lower];
                    data[lower] = value;
                    current++;
                    lower++;
                }
                else if (value == pivot)
                {
                    current++;
                }
                else
                {
                    data[current] = data[upper];
                    data[upper] = value;
                    upper--;
                }
            }

            if (nth < lower)
            {
                right = lower - 1;
            }
            else
            {
                if (nth <= upper)
                {
                    break;
                }

                left = upper + 1;
            }
        }

        return pivot;
    }
}
