using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Median filter over packed 32-bit pixels: each of red, green and blue is replaced by the median
/// of its kernel window, while the top byte is copied unchanged from the source pixel.
/// </summary>
internal sealed class MedianFilter : ImageFilterBase
{
    /// <summary>
    /// MedianFilter constructor.
    /// </summary>
    /// <param name="filter">Filter options.</param>
    public MedianFilter(ColorSpaceOptions filter)
        : base(filter)
    {
        // The filter options must wrap a HeapContext, because ProcessMedian casts to it without
        // checking.
        if (!(nxh() is HeapContext))
        {
            throw new ArgumentException(StringTable.d(2013417040));
        }
    }

    /// <summary>
    /// Main function to apply filter.
    /// </summary>
    /// <param name="sourceData"></param>
    /// <param name="resultData"></param>
    protected override unsafe void ProcessMedian(IList<int> sourceData, IList<int> resultData)
    {
        var kernel = (HeapContext)nxh();

        // get height, width and stride
        var region = ((ContextSource)this).d();
        // spanCount and width come from the same call, so the loop visits every column of a row
        // and the row index stays in step with the source layout.
        int spanCount = region.c();
        int rowCount = region.t();
        int width = region.c();
        // Height comes from the data length, so a partial last row is dropped by the integer
        // division.
        int height = sourceData.Count / width;

        // get the filter kernel size
        int kernelSizeX = kernel.d();
        int kernelSizeY = kernel.d();

        // the constant half sizes of kernel
        int halfSizeX = -(kernelSizeX / 2);
        // Half sizes are negative offsets. For a 3x3 kernel, halfSizeX is -1 and limitByX is 2, so
        // kx takes the values -1, 0 and 1.
        int halfSizeY = -(kernelSizeY / 2);
        int limitByX = halfSizeX + kernelSizeX;
        int limitByY = halfSizeY + kernelSizeY;
        int windowArea = kernelSizeX * kernelSizeY;
        int rowStart = 0;
        // Offset from a pixel to the top-left corner of its window. With width 100 and a 3x3
        // kernel this is -1*100 + -1 = -101.
        int inputBase = halfSizeY * width + halfSizeX;

        // Rows are independent because every read is from sourceData and each row writes only its
        // own part of resultData.
        Parallel.For(0, rowCount, row =>
        {
            //r g b for Medial algorithm
            byte* rColors = stackalloc byte[windowArea];
            // The buffers live on the stack of each parallel iteration, so threads never share
            // them; a very large kernel could overflow the stack.
            byte* gColors = stackalloc byte[windowArea];
            byte* bColors = stackalloc byte[windowArea];

            int rowOffset = row * width;
            int outputBase = rowStart + rowOffset;
            int windowBase = inputBase + rowOffset;

            for (int x = 0; x < spanCount; x++)
            {
                int position = windowBase + x;
                int count = 0;
                // position moves down one row per ky whether or not that row is inside the image,
                // so it stays aligned with the window.
                for (int ky = halfSizeY; ky < limitByY; ky++)
                {
                    int kyr = row + ky;
                    if (kyr >= 0 && kyr < height)
                    {
                        for (int kx = halfSizeX; kx < limitByX; kx++)
                        {
                            int cx = x + kx;
                            // Neighbours outside the image are skipped, not padded, so edge
                            // windows hold fewer samples and count can be smaller than windowArea.
                            if (cx >= 0 && cx < width)
                            {
                                //get pixel
                                int pixel = sourceData[position + (kx - halfSizeX)];

                                //separate color component
                                rColors[count] = (byte)((pixel >> 16) & 0xFF);
                                gColors[count] = (byte)((pixel >> 8) & 0xFF);
                                bColors[count] = (byte)(pixel & 0xFF);

                                count++;
                            }
                        }
                    }

                    position += width;
                }

                // count is always at least 1 because the centre pixel is inside the image. For an
                // even count the upper of the two middle values is taken, e.g. index 2 of 4.
                int half = count / 2;

                //medial
                byte mR = Medial(rColors, 0, count - 1, half);
                // Medial reorders the buffer, so each channel needs its own array.
                byte mG = Medial(gColors, 0, count - 1, half);
                byte mB = Medial(bColors, 0, count - 1, half);

                int index = outputBase + x;
                // The top byte is kept from the source pixel so that only colour is filtered.
                resultData[index] = (sourceData[index] >> 24) << 24 | mR << 16 | mG << 8 | mB;
            }
        });
    }

    /// <summary>
    /// A partial heap-sort: keeps a max-heap of the first heapSize values
    /// and returns the largest of the heapSize smallest values.
    /// </summary>
    /// <param name="values"></param>
    /// <param name="length"></param>
    /// <param name="heapSize"></param>
    /// <returns></returns>
    private static unsafe byte HeapSelect(byte* values, int length, int heapSize)
    {
        //First step: turn the array into a valid heap.
        int start = (heapSize - 2) / 2;
        // Builds a max-heap over the first heapSize entries, starting from the last parent.
        for (; start >= 0; start--)
        {
            HeapSiftDown(values, start, heapSize);
        }

        //Replace the top with every smaller value that follows
        for (start = heapSize; start < length; start++)
        {
            // Only values smaller than the heap maximum can belong to the heapSize smallest, so
            // only those replace the root.
            if (values[start] < values[0])
            {
                values[0] = values[start];
                HeapSiftDown(values, 0, heapSize);
            }
        }

        return values[0];
    }

    /// <summary>
    /// Fix binary heap from top to bottom, a la heapsort
    /// </summary>
    /// <param name="values"></param>
    /// <param name="top"></param>
    /// <param name="right"></param>
    private static unsafe void HeapSiftDown(byte* values, int top, int right)
    {
        while (true)
        {
            // Children of node n sit at 2n+1 and 2n+2. The right argument is an exclusive bound on
            // the heap.
            int left = (top * 2) + 1;
            int right2 = left + 1;
            // Despite the name, minPos tracks the larger child, which keeps this a max-heap.
            int minPos = top;
            if (left < right && values[left] > values[minPos])
            {
                minPos = left;
            }
            if (right2 < right && values[right2] > values[minPos])
            {
                minPos = right2;
            }
            if (minPos == top)
            {
                return;
            }
            byte tmp = values[top];
            values[top] = values[minPos];
            values[minPos] = tmp;
            top = minPos;
        }
    }

    /// <summary>
    /// Finds the value at the median position by partitioning the range.
    /// </summary>
    /// <param name="values"></param>
    /// <param name="left"></param>
    /// <param name="right"></param>
    /// <param name="median"></param>
    /// <returns></returns>
    private static unsafe byte Medial(byte* values, int left, int right, int median)
    {
        int k, left2, right2;
        byte i, pivot;
        // Quickselect with a three-way partition, so long runs of equal bytes, common in flat
        // image areas, finish in a single pass.
        while (true)
        {
            // The middle element is the pivot; because it is read by value, swaps later in the
            // pass do not change it.
            pivot = values[(left + right) >> 1];
            left2 = left;
            k = left;
            right2 = right;
            // Partition the array
            while (k <= right2)
            {
                i = values[k];
                if (i < pivot)
                {
                    // Move it on the lhs.
                    values[k] = values[left2];
                    values[left2] = i;
                    k++; left2++;
                }
                else if (i == pivot)
                {
                    k++;
                }
                else
                {
                    // Move it on the rhs.
                    values[k] = values[right2];
                    values[right2] = i;
                    right2--;
                }
            }

            // After the pass, [left, left2) holds values below the pivot, [left2, right2] equals
            // the pivot, and the rest is above it.
            if (median < left2)
            {
                // The median is in the smaller partition
                right = left2 - 1;
            }
            else if (median <= right2)
            {
                // The median was found
                break;
            }
            else
            {
                // The median is in the bigger partition
                left = right2 + 1;
            }
        }

        // The loop only exits when the median index falls inside the equal band, so the pivot is
        // the answer.
        return pivot;
    }
}
