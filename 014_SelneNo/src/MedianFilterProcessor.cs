/*
 * Applies a square median filter to packed 32-bit pixels. Each output pixel's red, green and blue
 * are the medians of that channel over a Size by Size window clipped to the image, while alpha is
 * copied from the source pixel. Rows run in parallel, each with its own stack buffers, and
 * SelectKth finds each median by partial selection instead of a full sort.
 */
using System;
using System.Collections.Generic;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class MedianFilterProcessor : RegionCachingFilter
{
    /// <summary>
    /// The options must be MedianFilterOptions, because ProcessRows casts to that type.
    /// </summary>
    public MedianFilterProcessor(FilterOptionsBase options) : base(options)
    {
        if (!(this.GetOptions() is MedianFilterOptions))
        {
            throw new ArgumentException(StringTable.GetString(1522772294));
        }
    }

    protected override unsafe void ProcessRows(IList<int> source, IList<int> destination)
    {
        IList<int> input = source;
        IList<int> output = destination;
        MedianFilterOptions medianFilterOption = (MedianFilterOptions)this.GetOptions();
        int width = this.GetBounds().Width;
        int height = this.GetBounds().Height;
        int stride = this.GetBounds().Width;
        int rowCount = input.Count / stride;
        int windowWidth = medianFilterOption.Size;
        int windowHeight = medianFilterOption.Size;
        // For Size 3 the window spans offsets -1 to 1 in both directions: left and top are -1,
        // right and bottom are 2, and nine samples fit in each buffer.
        int left = -(windowWidth / 2);
        int top = -(windowHeight / 2);
        int right = left + windowWidth;
        int bottom = top + windowHeight;
        int windowArea = windowWidth * windowHeight;
        int rowOffset = 0;
        // This is the index offset from a pixel to its window's top-left corner. sourceIndex then
        // moves down one row per window line, including lines outside the image, so it stays
        // aligned.
        int windowOffset = top * stride + left;
        ParallelRunner.ParallelForRange(0, height, new Action1<int>((int row) => {
            byte* reds = stackalloc byte[windowArea];
            byte* greens = stackalloc byte[windowArea];
            byte* blues = stackalloc byte[windowArea];
            int rowStart = row * stride;
            int endIndex = rowOffset + rowStart;
            int windowStart = windowOffset + rowStart;
            for (int x = 0; x < width; x++)
            {
                int sourceIndex = windowStart + x;
                int sampleCount = 0;
                int position = 0;
                for (int dy = top; dy < bottom; dy++)
                {
                    position = row + dy;
                    // Window lines and columns outside the image are skipped, so border pixels use
                    // fewer samples.
                    if (position >= 0 && position < rowCount)
                    {
                        for (int dx = left; dx < right; dx++)
                        {
                            position = x + dx;
                            if (position >= 0 && position < stride)
                            {
                                int pixel = input[sourceIndex + (dx - left)];
                                reds[sampleCount] = (byte)(pixel >> 16);
                                greens[sampleCount] = (byte)(pixel >> 8);
                                blues[sampleCount] = (byte)pixel;
                                sampleCount++;
                            }
                        }
                    }
                    sourceIndex = sourceIndex + stride;
                }
                // With an even count, the upper of the two middle values is chosen. At a corner
                // with Size 3, the four samples 10, 20, 30 and 40 give middle 2 and the result 30.
                int middle = sampleCount >> 1;
                byte red = MedianFilterProcessor.SelectKth(reds, 0, sampleCount - 1, middle);
                byte green = MedianFilterProcessor.SelectKth(greens, 0, sampleCount - 1, middle);
                byte blue = MedianFilterProcessor.SelectKth(blues, 0, sampleCount - 1, middle);
                position = endIndex + x;
                // The shift pair keeps the source alpha byte and clears the rest before the new
                // channels are merged in.
                output[position] = input[position] >> 24 << 24 | red << 16 | green << 8 | blue;
            }
        }));
    }

    /// <summary>
    /// Quickselect with a three-way partition around the middle element. Values below the pivot
    /// move to [low, lessEnd), equal ones stay in [lessEnd, greaterStart], and larger ones go after
    /// greaterStart. If k falls in the equal band the pivot is returned; otherwise the search
    /// narrows to the side holding k. The buffer is reordered in place.
    /// </summary>
    private static unsafe byte SelectKth(byte* values, int low, int high, int k)
    {
        int lessEnd;
        int current;
        int greaterStart;
        byte pivot;
        while (true)
        {
            pivot = values[(low + high) / 2];
            lessEnd = low;
            current = low;
            greaterStart = high;
            while (current <= greaterStart)
            {
                byte value = values[current];
                if (value < pivot)
                {
                    values[current] = values[lessEnd];
                    values[lessEnd] = value;
                    current++;
                    lessEnd++;
                }
                else if (value != pivot)
                {
                    values[current] = values[greaterStart];
                    values[greaterStart] = value;
                    greaterStart--;
                }
                else
                {
                    current++;
                }
            }
            if (k >= lessEnd)
            {
                if (k <= greaterStart)
                {
                    break;
                }
                low = greaterStart + 1;
            }
            else
            {
                high = lessEnd - 1;
            }
        }
        return pivot;
    }
}
