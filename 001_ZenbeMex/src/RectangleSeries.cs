using System.Drawing;

/// <summary>
/// Builds four points from its anchor point and the first two input points.
/// </summary>
internal sealed class RectangleSeries : SeriesBase
{
    /// <summary>Initializes a new instance of the <see cref="T:RectangleSeries" /> class.</summary>
    public RectangleSeries(BlockSource d)
    : base(LayoutKind.Rectangle, d, 4)
    {
    }

    protected override PointF[] TransformPoints(ItemList<PointF> d)
    {
        // The anchor point fills the first two slots; only the first two input points are used, so
        // the list needs at least two.
        return new PointF[4]
        {
            cqft().elmh().cjbr(),
            cqft().elmh().cjbr(),
            d[0],
            d[1]
        };
    }
}
