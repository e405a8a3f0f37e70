/// <summary>
/// Renders a chart element as two drawing layers the size of the element, both built once in the
/// constructor: a background that fills and outlines the box, and a second layer that draws the
/// same box plus lines between opposite corners. WriteContent writes both layers into the output in
/// a fixed order, framed at start and end by a value picked with the element's cabe() flag.
/// WriteRenderTargets passes the render context on to both layers.
/// </summary>
internal sealed class BorderedShapeRenderer : ChartElementBase
{
    /// <summary>
    /// Read once from element.cabe(); it picks which of two string-table values opens and closes
    /// the written content.
    /// </summary>
    private readonly bool isReversed;
    private LayoutBuilder4 crossLayer;
    private LayoutBuilder4 backgroundLayer;
    internal BorderedShapeRenderer(ChartCanvas canvas, ikl element)
        : base(canvas, element)
    {
        this.isReversed = element.cabe();
        this.eipo(canvas.GetRenderer().burz(element.djsz()));
        // The layers are built here, so every later call to WriteContent or WriteRenderTargets
        // finds both layer fields set.
        this.CreateLayers();
    }

    protected override LayoutKind2 ResolveKind()
    {
        return 0;
    }

    protected override void WriteContent(ElementWriter2 writer)
    {
        // The value chosen here is chosen the same way again at the end, so the opening and
        // closing entries always match.
        writer.ayfz(StringTable.cgza(1247087270), this.isReversed ? StringTable.cgza(1247087241) : StringTable.cgza(1247087260));

        writer.ayfz(StringTable.cgza(1247087239));
        writer.ayfw();
        writer.ayfz(StringTable.cgza(1247087229));
        writer.ayfw();
        writer.ayfz(StringTable.cgza(1247087260));
        writer.ayfz();
        writer.ayfz(this.backgroundLayer);
        writer.ayfz();
        writer.ayfz(StringTable.cgza(1247087241));
        writer.ayfz();
        writer.ayfz(this.crossLayer);
        writer.ayfx();
        writer.ayfx();
        writer.ayfz(StringTable.cgza(1247087220), this.isReversed ? StringTable.cgza(1247087241) : StringTable.cgza(1247087260));
    }

    protected override void WriteRenderTargets(RenderContext3 context)
    {
        base.WriteRenderTargets(context);
        this.crossLayer.dibz(context);
        this.backgroundLayer.dibz(context);
    }

    private void CreateLayers()
    {
        // Bounds start at the origin, so layer coordinates are local to the element; a 40 by 20
        // element gives corners (0,0) and (40,20).
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(0, 0, this.eipt().Width, this.eipt().Height);
        this.backgroundLayer = new LayoutBuilder4(this.dibz());
        this.backgroundLayer.bdnv(bounds);
        DrawBackground(this.backgroundLayer.csal(), bounds, this.eipv(), this.eipw());
        this.crossLayer = new LayoutBuilder4(this.dibz());
        this.crossLayer.bdnv(bounds);
        DrawCrossedBox(this.crossLayer.csal(), bounds, this.eipv(), this.eipw());
    }

    private static void DrawBackground(DrawingSurface surface, System.Drawing.RectangleF bounds, ColorValue fill, ColorValue line)
    {
        eipo(surface, bounds, fill, line);
    }

    private static void DrawCrossedBox(DrawingSurface surface, System.Drawing.RectangleF bounds, ColorValue fill, ColorValue line)
    {
        eipo(surface, bounds, fill, line);
        eipo(surface, fill, true);
        // Coordinates go in as x then y, each pair followed by an operator from the string table:
        // (Left,Top) then (Right,Bottom), and (Left,Bottom) then (Right,Top), so each of the two
        // segments joins opposite corners.
        surface.ayfz(bounds.Left);
        surface.ayfz();
        surface.ayfz(bounds.Top);
        surface.dzkg(StringTable.cgza(1247091851));
        surface.ayfz(bounds.Right);
        surface.ayfz();
        surface.ayfz(bounds.Bottom);
        surface.dzkg(StringTable.cgza(1247087202));
        surface.ayfz(bounds.Left);
        surface.ayfz();
        surface.ayfz(bounds.Bottom);
        surface.dzkg(StringTable.cgza(1247091851));
        surface.ayfz(bounds.Right);
        surface.ayfz();
        surface.ayfz(bounds.Top);
        surface.dzkg(StringTable.cgza(1247087202));
    }
}
