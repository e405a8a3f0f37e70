/*
 * Holds a polygon's points and fill mode and draws them in one of two ways. The interface method
 * fills a closed path through PathRenderer on the graphics' underlying object, while DrawTo fills
 * the polygon on a temporary GDI+ graphics using the stored fill mode. Equality and hashing both
 * cover the base state, the points element by element, and the fill mode.
 */
using System;
using SelneNo.Extensions;

/// <summary>
/// A closed figure.
/// </summary>
internal sealed class PolygonShape4 : BrushPainter, IGraphicsPainter
{
    private SelneNo.PointF[] points;

    private SelneNo.FillMode fillMode;

    public SelneNo.PointF[] GetPoints()
    {
        return points;
    }

    public void SetPoints(SelneNo.PointF[] value)
    {
        points = value;
    }

    public SelneNo.FillMode GetFillMode()
    {
        return fillMode;
    }

    public void SetFillMode(SelneNo.FillMode value)
    {
        fillMode = value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        // An exact runtime type match, so the cast below cannot fail.
        if (obj.GetType() != base.GetType())
        {
            return false;
        }

        return PositionEquals((PolygonShape4) obj);
    }

    public override int GetHashCode()
    {
        // Mixes the base hash, the points hash and the fill mode with the multiplier 397, covering
        // the same three parts that Equals compares.
        return ((base.GetHashCode()*397) ^ ArrayHelper.GetArrayHashCode(points))*397 ^ (int) (fillMode);
    }

    public void __n8030d65253cafe937d3586e6(SelneNo.Graphics graphics)
    {
        // This path passes false to ClosedShape.FromPoints and does not read fillMode.
        PathRenderer.FillPath(ClosedShape.FromPoints(GeometryConverter2.ToDrawing(points), false), GetBrush(), graphics.cwdd());
    }

    public override SelneNo.Rectangle MeasureBounds(System.Drawing.Graphics g)
    {
        return RenderSurfaceBase.ToDevicePointsBounds(g, PageUnit, points);
    }

    protected override void DrawTo(SelneNo.RasterImage rasterImage, System.Drawing.Bitmap temporaryBitmap, System.Drawing.Graphics temporaryGraphics, System.Drawing.Brush brush)
    {
        // The fill mode is converted to the GDI+ enum by its numeric value.
        temporaryGraphics.FillPolygon(brush, GetPoints().ToGdiPoints(), (System.Drawing.Drawing2D.FillMode) GetFillMode());
    }

    private bool PositionEquals(PolygonShape4 obj)
    {
        return base.Equals(obj) && ArrayUtils2.ArrayEquals(points, obj.points) && fillMode == obj.fillMode;
    }
}
