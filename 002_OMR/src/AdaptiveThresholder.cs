/*
 * Converts a grayscale matrix to pure black and white by comparing each pixel with the mean of a
 * square window around it. The first pass builds a summed-area table, so each window sum later
 * costs four lookups instead of a full scan. The second pass writes 0 or 255 into a new cleared
 * matrix from the byte pool. That matrix is returned undisposed, while the long buffer is released
 * on exit.
 */
using Aspose.OMR.Buffers;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.HighPerformance.Buffers;

internal sealed class AdaptiveThresholder
{
    private PoolFactory poolFactory;

    internal AdaptiveThresholder(PoolFactory factory)
    {
        poolFactory = factory;
    }

    internal PooledByteMatrix ApplyAdaptiveThreshold(PooledByteMatrix source, int divisor)
    {
        var width = source.Width;
        var height = source.Height;
        // Cleared on allocation, so every cell starts at zero before it is overwritten.
        var bwbitmap = PooledByteMatrix.Create(
            source.Width, source.Height, poolFactory.bytePool, AllocationMode.Clear);

        // Pass 1: Compute prefix sum (integral image)
        int size = (width / divisor) / 2;
        // A pixel turns black only when it is more than 15% darker than its window mean.
        var threshold = 0.15f;

        int count = 0;
        long sum = 0;

        using var integralImage = MemoryOwner<long>.Allocate(
            width * height, poolFactory.longPool, AllocationMode.Clear);

        for (int widthIndex = 0; widthIndex < width; widthIndex++)
        {
            sum = 0;
            var graybitmap = source.GetColumn(widthIndex);
            for (int heightIndex = 0; heightIndex < height; heightIndex++)
            {
                var index = heightIndex * width + widthIndex;
                sum += graybitmap.Span[heightIndex, 0];

                if (widthIndex == 0)
                {
                    integralImage.Span[index] = sum;
                }
                else
                {
                    // The buffer starts zeroed, so this sets the cell to the previous column's
                    // total plus the running column sum. The cell then holds the sum of rows 0..y
                    // and columns 0..x.
                    integralImage.Span[index] += integralImage.Span[index - 1] + sum;
                }
            }
        }

        // Pass 2: Apply thresholding using the integral image
        for (int widthIndex = 0; widthIndex < width; widthIndex++)
        {
            var srcRow = bwbitmap.GetColumn(widthIndex);
            var sourceRow = source.GetColumn(widthIndex);
            for (int heightIndex = 0; heightIndex < height; heightIndex++)
            {
                var x1 = widthIndex - size;
                var x2 = widthIndex + size;
                var y1 = heightIndex - size;
                var y2 = heightIndex + size;

                // Adjust boundaries
                if (x1 < 0) x1 = 0;
                if (x2 >= width) x2 = width - 1;
                if (y1 < 0) y1 = 0;
                if (y2 >= height) y2 = height - 1;
                // The four-corner difference excludes row y1 and column x1, so the count matches
                // that. With size 0 the count is 0 and so is the sum, and the pixel stays white.
                count = (x2 - x1) * (y2 - y1);

                sum = integralImage.Span[y2 * width + x2] -
                      integralImage.Span[y1 * width + x2] -
                      integralImage.Span[y2 * width + x1] +
                      integralImage.Span[y1 * width + x1];

                // The comparison is done without dividing by the count. For example, a count of
                // 10000 and a mean of 200 turn any pixel below 170 black.
                if (sourceRow.Span[heightIndex, 0] * count < (long)(sum * (1.0 - threshold)))
                {
                    srcRow.Span[heightIndex, 0] = 0; // Black pixel
                }
                else
                {
                    srcRow.Span[heightIndex, 0] = 255; // White pixel
                }
            }
        }
        return bwbitmap;
    }
}
