/// <summary>
/// Table of row filters by subsampling.
/// </summary>
internal sealed class RowFilterTable
{
    /// <summary>
    /// Dictionary of created filters.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<int, IByteTransform> filters;

    /// <summary>
    /// Initializes a new instance of the <see cref="RowFilterTable"/> class.
    /// </summary>
    /// <param name="subsamplings">Collection of subsampling infos.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public RowFilterTable(
        SubsamplingInfo[] subsamplings,
        int width,
        int height)
    {
        // Filters are keyed by the int value of info.t(); Dictionary.Add throws on a duplicate
        // key, so two subsamplings with the same t() stop construction.
        filters = new System.Collections.Generic.Dictionary<int, IByteTransform>();

        for (int index = 0; index < subsamplings.Length; index++)
        {
            SubsamplingInfo info = subsamplings[index];

            // The branches are tested in order and the first match wins; for example, width 16,
            // height 8, c()=8 and mpa()=8 takes the half-width branch below, not the general
            // stride branch.
            if ((((info.c() == width) && (info.mpa() == height))))
            {
                this.filters.Add(
                    (int)info.t(),
                    (IByteTransform)new NoFilter());
            }
            else if (info.c() * 2 == width && info.mpa() == height)
            {
                // When m() is below 2, the filter is built without the height; otherwise the
                // height is passed as well.
                if (info.m() < 2)
                {
                    this.filters.Add(
                        (int)info.t(),
                        (IByteTransform)new Cursor2(info, index));
                }
                else
                {
                    this.filters.Add(
                        (int)info.t(),
                        (IByteTransform)new OffsetSource(info, index, height));
                }
            }
            else if (info.c() * 2 == width && info.mpa() * 2 == height)
            {
                // This branch handles half width and half height, for example c()=8 and mpa()=4
                // for a 16x8 image.
                if (info.m() < 2)
                {
                    this.filters.Add(
                        (int)info.t(),
                        (IByteTransform)new TwoStepFilter(info, index));
                }
                else
                {
                    this.filters.Add(
                        (int)info.t(),
                        (IByteTransform)new TwoStepMultiFilter(info, index, height));
                }
            }
            else if (width % info.c() == 0 && height % info.mpa() == 0)
            {
                // Any other whole-number ratio lands here, for example c()=4 for width 16; a plane
                // whose size divides neither dimension gets no entry.
                this.filters.Add(
                    (int)info.t(),
                    (IByteTransform)new PixelStrideFilter(info, index, width, height));
            }
        }
    }

    /// <summary>
    /// Gets the filter for a subsampling.
    /// </summary>
    /// <param name="info">Subsampling info.</param>
    /// <returns>The filter.</returns>
    public IByteTransform GetFilter(SubsamplingInfo info)
    {
        // The indexer throws KeyNotFoundException when the constructor added no filter for
        // info.t().
        return this.filters[(int)info.t()];
    }
}
