/*
 * Holds geometry for one item: a qwn outline, an origin point with an extent, a second point with
 * its size, and a TransformMatrix. The constructor fills the first five through their setters,
 * which can replace them later. The matrix is readonly and only exposed through GetBounds.
 */
using System.Drawing;

internal sealed class TextBoxGeometry
{
    public TextBoxGeometry(qwn shapeItem, PointF startPosition, SizeF scaledSizes, PointF sPoint, SizeF sSizes, TransformMatrix shapeTransform)
    {
        this.SetOutline(shapeItem);
        this.SetOrigin(startPosition);
        this.SetExtent(scaledSizes);

        this.SetAnchor(sPoint);
        this.SetAnchorSize(sSizes);
        this.transform = shapeTransform;
    }

    #region Properties and Fields
    public qwn GetOutline()
    {
        return this.outline;
    }
    public void SetOutline(qwn value)
    {
        outline = value;
    }
    private qwn outline;

    public PointF GetOrigin()
    {
        return origin;
    }
    public void SetOrigin(PointF value)
    {
        origin = value;
    }
    private PointF origin;

    public SizeF GetExtent()
    {
        return this.extent;
    }
    public void SetExtent(SizeF value)
    {
        this.extent = value;
    }
    private SizeF extent;

    public PointF GetAnchor()
    {
        return this.anchor;
    }
    public void SetAnchor(PointF value)
    {
        this.anchor = value;
    }
    private PointF anchor;

    public SizeF GetAnchorSize()
    {
        return this.anchorSize;
    }
    public void SetAnchorSize(SizeF value)
    {
        this.anchorSize = value;
    }
    private SizeF anchorSize;
    private readonly TransformMatrix transform;

    /// <summary>
    /// Returns the TransformMatrix passed to the constructor, not a rectangle computed from the
    /// origin and extent.
    /// </summary>
    public TransformMatrix GetBounds()
    {
        return transform;
    }
    #endregion
}
