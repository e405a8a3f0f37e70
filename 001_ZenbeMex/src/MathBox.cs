/*
 * Turns the base builder's taken segments into positioned drawables by running a node list through
 * optional stages, each enabled by the matching setter. BuildLayout runs the stages in a fixed
 * order, and each stage works on the list the previous one left. The list is then cleared, so
 * every call starts from an empty list.
 */
using System.Linq;

internal sealed class MathBox : PathBuilder3
{
    protected CategorizedNodeList nodes;
    private IGlyphRunner glyphRunner;
    private Outline2 outline;
    private PolygonOffsetter polygonOffsetter;
    private IShapeLayout shapeLayout;
    private AffineMatrix2 transform;

    internal MathBox(float width, float height)
      : base(width, height)
    {
        this.nodes = new CategorizedNodeList();
    }

    internal void SetSpacing(IGlyphRunner runner)
    {
        this.glyphRunner = runner;
    }

    internal void SetGrouping(PolygonOffsetter offsetter)
    {
        this.polygonOffsetter = offsetter;
    }

    internal void SetOutline(Outline2 value)
    {
        this.outline = value;
    }

    internal void SetScriptStyle(AffineMatrix2 matrix)
    {
        this.transform = matrix;
    }

    internal void SetFontSet(IShapeLayout layout)
    {
        this.shapeLayout = layout;
    }

    internal Drawable[] BuildLayout(AffineMatrix2 matrix, float x, float y)
    {
        // Without a shape layout nothing is built, and the pending segments are not taken.
        if (this.shapeLayout == null)
            return new Drawable[0];
        Glyph2[] segments = this.TakeSegments();
        if (segments.Length != 0)
            this.nodes.AddRange(segments);
        this.shapeLayout.ApplyLayout(this.LineStyle);
        this.shapeLayout.ApplyOptions(this.FillStyle);
        if (this.glyphRunner != null)
        {
            // The run count is computed from the newly taken segments only, although Apply
            // receives the start nodes of the whole list.
            int num = this.glyphRunner.GetRunCount(segments);
            this.nodes.AddRange(this.glyphRunner.Apply(this.nodes.GetStartNodes(), this.LineWidth, (NodeWriter2) null, (FillSource2) null, num));
        }
        // Only the presence of the offsetter matters, because the static OffsetPolygons is called
        // with a distance of Offset plus LineWidth.
        if (this.polygonOffsetter != null)
            this.nodes.AddRange(PolygonOffsetter.OffsetPolygons(this.nodes.GetStartNodes(), this.Offset + this.LineWidth));
        // The script stage and, below, the outline stage replace the whole list with their result,
        // so later stages see the rebuilt nodes and not the original ones.
        if (this.transform != null)
        {
            ScriptBuilder scriptBuilder = new ScriptBuilder(this.transform);
            this.nodes.Accept((NodeVisitor4) scriptBuilder);
            this.nodes = scriptBuilder.GetResult();
        }
        // Merging bookmark nodes and rebuilding the order happens only when the line style is a
        // SolidFill.
        if (this.LineStyle is SolidFill)
            this.nodes.RebuildOrder(NodeMerger.Merge(this.nodes.GetBookmarkNodes(), this.nodes.GetFirstStartValue(), this.nodes.GetFirstEndValue()));
        if (this.outline != null)
        {
            this.nodes.Accept((NodeVisitor4) this.outline);
            this.nodes = this.outline.GetResult();
        }
        PositionedShapeCollector collector = new PositionedShapeCollector(matrix, this.transform, x, y, this.shapeLayout);
        this.nodes.Accept((NodeVisitor4) collector);
        // Resets the list so the next call does not process this call's nodes again.
        this.nodes = new CategorizedNodeList();
        return collector.GetShapes().ToArray();
    }
}
