using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class PageCanvas
{
    private readonly ViewTransform pageTransform;
    private readonly ShapeFormatter slideTransform;
    [IndexAttribute]
    private readonly RecordProcessor slidesPage;
    private readonly ClipRegion transformedRegion;
    private readonly GroupStateTracker aggregateTransform;
    public PageCanvas(RecordProcessor presentationPage)
    {
        this.slidesPage = presentationPage;
        // The measurer must exist first, because the two lines below call GetMeasurer.
        this.pageTransform = new ViewTransform(presentationPage);
        // The same region instance is shared with the rasterizer and the group tracker, so every
        // clip change here reaches both.
        this.transformedRegion = new ClipRegion(presentationPage.GetHost().bixt());
        this.slideTransform = new ShapeFormatter(presentationPage.GetHost().bixt(), transformedRegion, GetMeasurer());
        this.aggregateTransform = new GroupStateTracker(transformedRegion, GetMeasurer());
    }

    /// <summary>
    /// Resets the clipping region to an unbounded region.
    /// </summary>
    public void ResetClip()
    {
        // Replace with an infinite region drops all earlier clipping.
        this.transformedRegion.Combine(Region2.CreateInfinite(), CombineMode.Replace);
    }

    /// <summary>
    /// Changes clipping region of the current graphics by adding the specified graphs with specified combining mode.
    /// </summary>
    /// <param name="rectangle">Rectangle to combine to current graphics clipping region.</param>
    /// <param name="combineMode">Way to combine rectangle with clipping region.</param>
    public void ClipToRectangle(System.Drawing.RectangleF rectangle, CombineMode combineMode)
    {
        CombineClip(new PositionedRectangle(rectangle), combineMode);
    }

    /// <summary>
    /// Changes clipping region of the current graphics by adding the given shape with given combining mode.
    /// </summary>
    /// <param name="index">Index of shape in current slide to combine to current graphics clipping region.</param>
    /// <param name="combineMode">Way to combine figure with clipping region.</param>
    public void ClipToPath(int index, CombineMode combineMode)
    {
        var currentIShape = slidesPage.GetHandler().axuq(index);
        // An index with no shape leaves the clip unchanged.
        if(currentIShape == null) {
            return;
        }

        CombineClip(new ContextWrapper(currentIShape), combineMode);
    }

    /// <summary>
    /// Changes clipping region of the current graphics by adding the given layout shape with given combining mode.
    /// </summary>
    /// <param name="index">Index of shape in current slide layout to combine to current graphics clipping region.</param>
    /// <param name="combineMode">Way to combine figure with clipping region.</param>
    public void ClipToElement(int index, CombineMode combineMode)
    {
        var currentIShape = slidesPage.GetHandler().axur(index);
        if(currentIShape == null) {
            return;
        }

        this.CombineClip(currentIShape, combineMode);
    }

    private void CombineClip(Region2 region, CombineMode combineMode)
    {
        // Regions are mapped through the page transform before combining, so callers pass
        // coordinates before that transform.
        region = region.Transform(this.GetMeasurer().GetDescriptor());
        this.transformedRegion.Combine(region, combineMode);
    }

    public void TransformSize(System.Drawing.SizeF offset)
    {
        // The offset is mapped as a vector (the mapped origin is subtracted), and its X and Y then serve as the scale factors.
        var transformedOffset = GetMeasurer().GetDescriptor().aqby(new PointF(offset.Width, offset.Height));
        var transformedOrigin = GetMeasurer().GetDescriptor().aqby(new PointF(0, 0));
        this.transformedRegion.Scale(new SizeF(transformedOffset.X - transformedOrigin.X, transformedOffset.Y - transformedOrigin.Y));
    }

    public void TranslateX(int value)
    {
        this.aggregateTransform.BeginGroup(value);
    }

    public void TranslateY(int value)
    {
        this.aggregateTransform.EndGroup(value);
    }

    public void Rotate(int angle)
    {
        // Rotate passes a freshly created matrix, while TransformRegion builds one from the two
        // rectangles.
        this.aggregateTransform.BeginGroupWithArgs(angle, new TransformMatrix());
    }

    public void TransformRegion(int angle, RectangleF rectangle, RectangleF slideRectangle)
    {
        this.aggregateTransform.BeginGroupWithArgs(angle, TransformMatrix.aqby(rectangle, slideRectangle));
    }

    public void Scale(int value)
    {
        this.aggregateTransform.EndGroupWithArgs(value);
    }

    public ViewTransform GetMeasurer()
    {
        return this.pageTransform;
    }

    public ShapeFormatter GetRasterizer()
    {
        return this.slideTransform;
    }
}
