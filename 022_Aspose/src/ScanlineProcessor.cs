using System.Collections.Generic;

using Aspose.PSD;

/// <summary>
///     Accumulates color differences between pixel rows.
/// </summary>
internal sealed class ScanlineProcessor : ColorDeltaHelper
{
    /// <summary>
    ///     Width of the image
    /// </summary>
    private readonly int widthTimesComponentsPerPixel;

    /// <summary>
    ///     Distance in rows between the compared pixels
    /// </summary>
    private readonly int componentsPerPixel;

    /// <summary>
    ///     List of pixels read from the input stream
    /// </summary>
    private readonly IList<int> pixels;

    /// <summary>
    ///     Array containing cached pixel data
    /// </summary>
    private readonly int[] cachedBuffer;

    /// <summary>
    ///     Bounds of the data being read
    /// </summary>
    private readonly Rectangle bounds;

    /// <summary>
    ///     Number of the scan line just being read
    /// </summary>
    private int processedScanLines;

    /// <summary>
    ///     Initializes a new instance of the <see cref="ScanlineProcessor" /> class.
    /// </summary>
    /// <param name="cachedBuffer">
    ///     Array containing cached pixel data
    /// </param>
    /// <param name="bounds">
    ///     Bounds of the data being read
    /// </param>
    /// <param name="pixels">
    ///     List of pixels read from the input stream
    /// </param>
    /// <param name="componentsPerPixel">
    ///     Distance in rows between the compared pixels
    /// </param>
    public ScanlineProcessor(int[] cachedBuffer, Rectangle bounds, IList<int> pixels, int componentsPerPixel)
    {
        this.cachedBuffer = cachedBuffer;
        this.pixels = pixels;
        this.componentsPerPixel = componentsPerPixel;
        this.bounds = bounds;
        this.processedScanLines = 0;
        // Despite the name this holds only the bounds width, so row starts are counted in pixels.
        this.widthTimesComponentsPerPixel = bounds.Width;
    }

    /// <summary>
    ///     Processes a pixel row and initialize cached data
    ///     for nex pixel row.
    /// </summary>
    public void AdvanceRow()
    {
        // Stops once the compared row would lie past the last row, so no read goes beyond the
        // pixel list.
        if (this.processedScanLines + this.componentsPerPixel >= this.bounds.Height)
        {
            return;
        }

        int index, lastIndex;
        // For a width of 100 and componentsPerPixel of 2, row 3 compares pixel index 300 + x with
        // 500 + x.
        int startRow = this.processedScanLines * this.widthTimesComponentsPerPixel;
        int destAreaStride = this.bounds.Width;
        for (index = 0; index < destAreaStride; index++)
        {
            lastIndex = index + startRow;
            ColorDeltaHelper.AddColorDelta(
                this.pixels[lastIndex],
                this.pixels[lastIndex + (this.componentsPerPixel * this.widthTimesComponentsPerPixel)],
                this.cachedBuffer,
                index);
        }

        // Each call consumes one row, so calls must be made in row order.
        this.processedScanLines++;
    }

    /// <summary>
    ///     Calculates difference of the two cached pixels arrays
    /// </summary>
    /// <param name="oldValue">
    ///     Index of the old pixel in the cache
    /// </param>
    /// <param name="newValue">
    ///     Index of the new pixel in the cache
    /// </param>
    /// <param name="result">
    ///     Array of difference values
    /// </param>
    public void AccumulateDifference(int oldValue, int newValue, ref int[] result)
    {
        // The cache holds four values per entry, so entry n starts at n shifted left by 2.
        for (int i = 0; i < 4; i++)
        {
            int difference = this.cachedBuffer[i + (newValue << 2)] - this.cachedBuffer[i + (oldValue << 2)];

            // Zero differences are skipped; result must have at least four elements.
            if (difference != 0)
            {
                result[i] += difference;
            }
        }
    }
}
