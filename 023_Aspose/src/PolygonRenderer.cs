/// <summary>
/// Renders a Polygon2 by building a PointF array sized from the polygon's count and filled from its
/// point list. It fills the polygon when the options supply a brush and then outlines it when they
/// supply a pen, so the outline is drawn over the fill.
/// </summary>
sealed class PolygonRenderer : ItemRenderer
{
    public PolygonRenderer ()
    {
    }

    internal override void RenderPolygon (RecordBase4 shape, System.Drawing.Graphics graphics, DrawOptions brush)
    {
        Polygon2 poly = (Polygon2) shape;
        System.Drawing.PointF[] points = new System.Drawing.PointF [(int) poly.d ()];
        for (int i = 0; i < points.Length; i++) {
            points [i] = poly.ogb () [i].kja ();
        }
        if (brush.mlg () != null) {
            graphics.FillPolygon (brush.mlg (), points, brush.mln ());
        }
        if (brush.mlh () != null) {
            graphics.DrawPolygon (brush.mlh (), points);
        }
    }
}
