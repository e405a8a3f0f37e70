/// <summary>
/// Pairs a RowColumnRange and a y2 built from the same decoder and index, and is ready only when
/// both are. Apply always runs the range builder over the frame first. It runs the block builder
/// only when the range builder is ready and either of its offsets lies before GetTop() + t() - 1 or
/// GetLeft() + c() - 1 of the frame. Reset resets both builders.
/// </summary>
internal sealed class PairedSampler : RowBoundsBase
{
    private readonly y2 blockBuilder;

    private readonly RowColumnRange expandBuilder;

    internal PairedSampler(RasterImageBase decoder, int index) : base(decoder, index)
    {
        this.blockBuilder = new y2(decoder, index);
        this.expandBuilder = new RowColumnRange(decoder, index);
    }

    internal override bool IsReady
    {
        get
        {
            return this.expandBuilder.IsReady && this.blockBuilder.IsReady;
        }
    }

    internal int PrimaryOffsetX()
    {
        return this.expandBuilder.GetRowStart();
    }

    internal int PrimaryOffsetY()
    {
        return this.expandBuilder.GetColumnStart();
    }

    internal int SecondaryOffsetX()
    {
        return this.blockBuilder.d();
    }

    internal int SecondaryOffsetY()
    {
        return this.blockBuilder.v();
    }

    public override void Apply(BlockRegion frame)
    {
        WorkPartitioner.RunWhole(frame, this.expandBuilder, ScanlineHelper);
        if (this.expandBuilder.IsReady)
        {
            if (this.PrimaryOffsetX() < frame.GetTop() + frame.t() - 1
                || this.PrimaryOffsetY() < frame.GetLeft() + frame.c() - 1)
            {
                WorkPartitioner.RunWhole(frame, this.blockBuilder, ScanlineHelper);
            }
        }
    }

    internal override void Reset()
    {
        this.expandBuilder.Reset();
        this.blockBuilder.Reset();
    }
}
