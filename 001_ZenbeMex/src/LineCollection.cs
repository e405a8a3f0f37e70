/*
 * Holds a list of items and turns each one into a filled shape inside a ShapeGroup. It can also
 * produce transformed and cloned versions of the list, and it passes itself to visitors.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class LineCollection : Background
{
    private List<GlyphRun2> items;

    public LineCollection() { items = new List<GlyphRun2>(); }
    public LineCollection(int capacity) { items = new List<GlyphRun2>(capacity); }

    public override void Accept(ClipVisitor visitor)
    {
        visitor.WriteTo(this);
    }

    protected override Drawable BuildDrawing()
    {
        ShapeGroup group = new ShapeGroup(null);
        foreach (GlyphRun2 t in GetItems())
        {
            // Each item supplies three vertices, each with a point (cxgu) and a color (cxgv). The
            // paint is built from the path's aegz result anchored at the first vertex's point and
            // then given the colors.
            PathData path = PathData.aegy(new PointF[] { t.cdlq().cxgu(), t.cdlr().cxgu(), t.cdls().cxgu() }, false, true);
            BitmapImage paint = new BitmapImage(path.aegz(), t.cdlq().cxgu());
            paint.doht(t.cdlq().cxgv());
            paint.doht(new ColorValue2[] { t.cdlq().cxgv(), t.cdlr().cxgv(), t.cdls().cxgv() });
            DrawingShape so = new DrawingShape(path);
            so.dbyc(paint);
            group.ahsr(so);
        }

        return group;
    }

    protected override void ApplyTransform(TransformMatrix documentRelsWriter)
    {
        List<GlyphRun2> vertexTriangles = new List<GlyphRun2>(GetItems().Count);
        foreach (GlyphRun2 triangle in GetItems())
        {
            vertexTriangles.Add(triangle.cdlp(documentRelsWriter));
        }

        // The list is replaced rather than edited, so a clone made earlier keeps its own list of
        // untransformed items.
        items = vertexTriangles;
    }

    public override Background Clone()
    {
        LineCollection copy = new LineCollection(GetItems().Count);
        foreach (GlyphRun2 triangle in GetItems())
        {
            copy.GetItems().Add(triangle);
        }

        return copy;
    }

    public List<GlyphRun2> GetItems()
    {
        return items;
    }
}
