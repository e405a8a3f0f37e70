using System;
using ZenviNor;

/// <summary>
/// Point path that always carries a color blend, which starts as the default blend.
/// </summary>
[Serializable]
internal sealed class PointPath3 : PointCurveBase
{
    private ColorWeightTable colorBlend;

    public PointPath3(PointF[] points) : base(points)
    {
        this.colorBlend = BrushConverter3.CreateDefaultColorBlend();
    }

    public PointPath3(PointF[] points, WrapMode wrapMode) : base(points, wrapMode)
    {
        this.colorBlend = BrushConverter3.CreateDefaultColorBlend();
    }

    public PointPath3(Point[] points) : base(points)
    {
        this.colorBlend = BrushConverter3.CreateDefaultColorBlend();
    }

    public PointPath3(Point[] points, WrapMode wrapMode) : base(points, wrapMode)
    {
        this.colorBlend = BrushConverter3.CreateDefaultColorBlend();
    }

    [StringValue]
    public PointPath3(GraphicGroup group) : base(group)
    {
        this.colorBlend = BrushConverter3.CreateDefaultColorBlend();
    }

    public ColorWeightTable GetMetadata()
    {
        return this.colorBlend;
    }

    /// <summary>
    /// The value is validated before it is stored, so an invalid blend leaves the previous one in
    /// place.
    /// </summary>
    public void SetMetadata(ColorWeightTable value)
    {
        BrushConverter3.ValidateColorBlend(value, ResourceStrings2.GetString(-923334613));
        this.colorBlend = value;
    }
}
