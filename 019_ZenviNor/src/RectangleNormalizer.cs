/// <summary>
/// Turns a pixel rectangle into fractions of the image size and rewrites the points of each render
/// context as 0 to 1 positions within that rectangle, clamping points that lie outside it.
/// RenderNormalized passes this rewrite to cvtb first, then hands the original pixel rectangle to
/// the call made through cvtc.
/// </summary>
internal sealed class RectangleNormalizer : RectangleMapperBase
{
    public RectangleNormalizer(glj image) : base(image) {}
    public void RenderNormalized(ZenviNor.Rectangle displayRect)
    {
        ZenviNor.Rectangle rect = displayRect;
        this.ApplyViewPort(rect);
        this.cvtc(() => this.cvsz().__n2c3f1d8ca4b286b84ffc693e(rect));
    }
    private void ApplyViewPort(ZenviNor.Rectangle displayRect)
    {
        ZenviNor.RectangleF viewPort = this.ToRelative(displayRect);
        // The viewport is computed once and captured by the action, so every context's points are
        // compared with the same relative rectangle, in its fractional units.
        this.cvtb(new System.Action<RenderContext>(item => this.NormalizeItem(item, viewPort)));
    }
    private void NormalizeItem(RenderContext adjustmentLayer, ZenviNor.RectangleF viewPort)
    {
        adjustmentLayer.cevg(this.NormalizePoints(adjustmentLayer.cevf(), viewPort));
    }
    private ZenviNor.PointF[] NormalizePoints(System.Collections.Generic.IEnumerable<ZenviNor.PointF> points, ZenviNor.RectangleF viewPort)
    {
        System.Collections.Generic.List<ZenviNor.PointF> list = new System.Collections.Generic.List<ZenviNor.PointF>();
        foreach (ZenviNor.PointF point in points)
        {
            list.Add(this.NormalizePoint(point, viewPort));
        }
        ZenviNor.PointF[] result = list.ToArray();
        return result;
    }
    private ZenviNor.PointF NormalizePoint(ZenviNor.PointF point, ZenviNor.RectangleF viewPort)
    {
        ZenviNor.PointF result = new ZenviNor.PointF(this.NormalizeCoordinate(point.X, viewPort.X, viewPort.Right, viewPort.Width), this.NormalizeCoordinate(point.Y, viewPort.Y, viewPort.Bottom, viewPort.Height));
        return result;
    }
    /// <summary>
    /// Values below the minimum become 0 and values above the maximum become 1; anything between is
    /// scaled linearly. Example: viewport X 0.25, width 0.5 and value 0.5 give 0.5.
    /// </summary>
    private float NormalizeCoordinate(float value, float viewPortDepCoordinateMin, float viewPortDepCoordinateMax, float viewPortDepThickness)
    {
        bool belowMin = value < viewPortDepCoordinateMin;
        float result;
        if (belowMin)
        {
            result = 0f;
        }
        else
        {
            bool aboveMax = value > viewPortDepCoordinateMax;
            if (aboveMax)
            {
                result = 1f;
            }
            else
            {
                // A zero-width or zero-height viewport maps a value equal to the minimum to 0.
                result = viewPortDepThickness == 0f ? 0f : (value - viewPortDepCoordinateMin) / viewPortDepThickness;
            }
        }
        return result;
    }
    /// <summary>
    /// Divides by the image width and height from cvsz; with width 200, an X of 50 and a width of
    /// 100 become 0.25 and 0.5.
    /// </summary>
    private ZenviNor.RectangleF ToRelative(ZenviNor.Rectangle rect)
    {
        float scaleX = 1f / (float)this.cvsz().Width;
        float scaleY = 1f / (float)this.cvsz().Height;
        ZenviNor.RectangleF result = new ZenviNor.RectangleF((float)rect.X * scaleX, (float)rect.Y * scaleY, (float)rect.Width * scaleX, (float)rect.Height * scaleY);
        return result;
    }
}
