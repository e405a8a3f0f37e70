internal sealed partial class PathBuilder3 : ElementBase2
{
    public PathBuilder3()
    {
    }

    /// <summary>
    /// Pushes the value list of a newly constructed Transform2D onto the text-style stack.
    /// </summary>
    public void PushShape()
    {
        GetTextStyles().Push(AffineMatrixUtils.ToValueList(new Transform2D()));
    }

    public void SetCurrentShape()
    {
        GetCurrentBlock().Transform = new Transform2D();
    }

    /// <summary>
    /// The X variants map through TransformPoint and the Y variants through TransformVector. The
    /// Reversed variants differ only in passing true to ApplyTransform.
    /// </summary>
    public void ApplyXTransform()
    {
        ApplyTransform(new PointTransform(AffineMatrixUtils.TransformPoint), false);
    }

    public void ApplyYTransform()
    {
        ApplyTransform(new PointTransform(AffineMatrixUtils.TransformVector), false);
    }

    public void ApplyXTransformReversed()
    {
        ApplyTransform(new PointTransform(AffineMatrixUtils.TransformPoint), true);
    }

    public void ApplyYTransformReversed()
    {
        ApplyTransform(new PointTransform(AffineMatrixUtils.TransformVector), true);
    }

    /// <summary>
    /// Shared signature of the AffineMatrixUtils helpers handed to ApplyTransform: a transform and
    /// an x, y pair go in, and a mapped point comes out.
    /// </summary>
    private delegate System.Drawing.PointF PointTransform(Transform2D transform, float x, float y);
}
