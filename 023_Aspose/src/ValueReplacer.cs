/// <summary>
/// Replaces a search color and zero values with a new color before passing pixels to a wrapped converter.
/// </summary>
internal sealed class ValueReplacer : BitCursor, IRegionMapper, ISumSource
{
    /// <summary>
    /// The new color.
    /// </summary>
    private readonly int newColor;

    /// <summary>
    /// The wrapped.
    /// </summary>
    private readonly BitCursor wrapped;
    /// <summary>
    /// The search color.
    /// </summary>
    private readonly int searchColor;

    /// <summary>
    /// Initializes a new instance of the <see cref="ValueReplacer"/> class.
    /// </summary>
    ///
    /// <param name="searchColor">
    /// The search color.
    /// </param>
    ///
    /// <param name="newColor">
    /// The new color.
    /// </param>
    ///
    /// <param name="wrapped">
    /// The converter being wrapped.
    /// </param>
    internal ValueReplacer(int searchColor, int newColor, BitCursor wrapped)
    {
        this.searchColor = searchColor;
        this.newColor = newColor;
        this.wrapped = wrapped;
    }

    /// <summary>
    /// Replaces colors in 32bpp ARGB pixels and passes them on.
    /// </summary>
    ///
    /// <param name="bitmapData">
    /// The bitmap data.
    /// </param>
    ///
    /// <param name="sourceColors">
    /// The source colors.
    /// </param>
    ///
    /// <param name="start">
    /// The start extent.
    /// </param>
    ///
    /// <param name="end">
    /// The end extent.
    /// </param>
    public void MapRegion(ImageRegion bitmapData, int[] sourceColors, Extent start, Extent end)
    {
        // Replace matching colors.
        int i;
        // The caller's array is changed in place before it is handed on.
        for (i = 0; i < sourceColors.Length; i++)
        {
            // A value of 0, which is fully transparent black, is replaced along with the search
            // color.
            if (sourceColors[i] == searchColor || sourceColors[i] == 0)
            {
                sourceColors[i] = newColor;
            }
        }

        wrapped.MapRegion(bitmapData, sourceColors, start, end);
    }

    /// <summary>
    /// Replaces colors in pixels with 16 bits per channel and passes them on.
    /// </summary>
    ///
    /// <param name="bitmapData">
    /// The bitmap data.
    /// </param>
    ///
    /// <param name="sourceColors">
    /// The source colors.
    /// </param>
    ///
    /// <param name="start">
    /// The start extent.
    /// </param>
    ///
    /// <param name="end">
    /// The end extent.
    /// </param>
    public void WritePixelsWide(ImageRegion bitmapData, long[] sourceColors, Extent start, Extent end)
    {
        // Replace matching colors.
        int i;
        long searchColor64 = ColorPacking.ExpandTo16(searchColor);
        long newColor64 = ColorPacking.ExpandTo16(newColor);
        for (i = 0; i < sourceColors.Length; i++)
        {
            if (sourceColors[i] == searchColor64 || sourceColors[i] == ColorPacking.ExpandTo16(0))
            {
                sourceColors[i] = newColor64;
            }
        }

        wrapped.WritePixelsWide(bitmapData, sourceColors, start, end);
    }

    /// <summary>
    /// Computes the sum reported by the wrapped converter.
    /// </summary>
    ///
    /// <param name="value">
    /// The value.
    /// </param>
    ///
    /// <returns>
    /// The wrapped converter's sum, or 0 if it provides none.
    /// </returns>
    public long ComputeSum(long value)
    {
        // A wrapped converter without ISumSource gives 0.
        long results = 0;

        if (((object)this.wrapped) is ISumSource sumSource)
        {
            results += sumSource.ComputeSum(value);
        }
        return results;
    }
}
