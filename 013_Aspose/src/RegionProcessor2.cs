/// <summary>
/// Processes an image area region by region and pads the part that lies outside the image.
/// </summary>
internal abstract partial class RegionProcessor2 : ProcessorBase3
{
    private readonly ColorBuffer shift;
    private readonly BlockRegion area;
    private readonly bool padRemainder;
    private int expectedWidth;
    private int offset;

    public RegionProcessor2(RasterImageBase image, BlockRegion area, ImageBase options, bool disableSlicesHandling = true)
        : base(image, area)
    {
        this.expectedWidth = -1;
        // This negated offset moves source bounds into coordinates relative to the area.
        this.shift = new ColorBuffer(-area.GetLeft(), -area.GetTop());
        this.area = area;
        BlockRegion visible = BlockRegion.Intersect(((RasterImage2)image).Bounds(), area);
        // Padding is needed only when the visible part is smaller than the area in width or
        // height, and only while slice handling is disabled.
        this.padRemainder = (visible.c() < area.c() || visible.t() < area.t()) & disableSlicesHandling;
    }

    public int GetOffset()
    {
        return this.offset;
    }

    protected void SetOffset(int value)
    {
        this.offset = value;
    }

    /// <summary>
    /// Processes the rows that remain below the current offset, if padding is needed.
    /// </summary>
    public virtual void Process()
    {
        BlockRegion current = area;
        // The rows from the current offset to the area's height are still unprocessed. Nothing
        // happens when none remain or padding is off.
        int remaining = current.t() - this.GetOffset();
        if (padRemainder && remaining > 0)
        {
            BlockRegion rest = new BlockRegion(0, this.GetOffset(), area.c(), remaining);
            ProcessRegion(rest);
        }
    }

    protected IIntProvider CreateSource()
    {
        BlockRegion bounds = BlockRegion.Intersect(((RasterImage2)((IStreamHolder)this).d()).Bounds(), ((IStreamHolder)this).vbiFd());
        bounds.v(shift);
        return new RegionSource(bounds);
    }

    /// <summary>
    /// Checks that all regions have the same width and processes the rows skipped before the region.
    /// </summary>
    /// <param name="rectangle">The region.</param>
    protected void ValidateAndExtend(BlockRegion rectangle)
    {
        // The first region fixes the width, and every later region must match it or a
        // CodecException2 is thrown.
        if (expectedWidth < 0)
        {
            expectedWidth = rectangle.c();
        }
        else if (expectedWidth != rectangle.c())
        {
            throw new CodecException2(StringTable.d(2013413276));
        }

        // If a region starts below the current offset, the skipped rows are processed first, as a
        // full-width gap.
        if (this.GetOffset() < rectangle.GetTop())
        {
            BlockRegion gap = new BlockRegion(0, this.GetOffset(), area.c(), rectangle.GetTop() - this.GetOffset());
            ProcessRegion(gap);
        }
    }
}
