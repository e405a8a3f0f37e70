/// <summary>
/// Builds a render tree for one page from a cached source image. RenderPage attaches a root node to
/// pageSize, may add a full-page background fill, and then places the source content inside a
/// viewport laid out from the settings. The background field starts as white and is overwritten
/// from the settings on each RenderPage call. BuildTransform derives two ratio arguments and two
/// negated origin arguments from a viewBox.
/// </summary>
internal sealed class ShapeRenderer2 : ShapeCodecBase
{
    private readonly FillMode fillMode;

    private ToleranceValue pageSize;

    private CachedImage source;

    private ArgbColor3 background;

    public ShapeRenderer2(CachedImage source, FillMode fillMode)
    {
        background = ArgbColor3.White;
        this.source = source;
        this.fillMode = fillMode;
    }

    public FillMode GetFillMode()
    {
        return fillMode;
    }

    public ToleranceValue GetPageSize()
    {
        return pageSize;
    }

    public CachedImage GetSource()
    {
        return source;
    }

    private void RenderPage(RenderSettings11 settings, ZenviNor.Rectangle bounds)
    {
        ToleranceValue content = default(ToleranceValue);
        VisitableNode2 root = new VisitableNode2();
        pageSize.AddChild(root);
        background = new ArgbColor3(settings.GetBackground().ToArgb());
        // The fill is added only when NonWhite meets a non-white background or NonEmpty meets a
        // non-empty one. Any other mode adds no fill.
        if ((fillMode == FillMode.NonWhite && background != ArgbColor3.White) || (fillMode == FillMode.NonEmpty && !background.IsEmpty()))
        {
            ShapeGroup fill = ShapeGroup.FromBounds(new FloatRect(0f, 0f, pageSize.GetScale(), pageSize.GetOffset()));
            fill.__na2028729eeacc9e341b77e27(new SolidFill(background));
            root.AddChild(fill);
        }
        // Prefers bnlj when it returns a node and falls back to bnln otherwise.
        if (source.GetSourceNode().bnlj() == null)
        {
            content = source.GetSourceNode().bnln();
        }
        else
        {
            content = source.GetSourceNode().bnlj();
        }
        VisitableNode2 viewport = new VisitableNode2();
        root.AddChild(viewport);
        // Content width and height go through UnitConverter3 at 96 DPI, the same DPI that is
        // passed to ApplyViewport next.
        ZenviNor.RectangleF contentBounds = new ZenviNor.RectangleF(0f, 0f, (float)UnitConverter3.PixelsToPointsAtDpi(content.GetRoundedScale(), 96.0), (float)UnitConverter3.PixelsToPointsAtDpi(content.GetRoundedOffset(), 96.0));
        ImageRenderer2.ApplyViewport(viewport, settings.GetWidth(), settings.GetHeight(), settings.GetPosX(), settings.GetPosY(), 96f, contentBounds, bounds);
        viewport.AddChild(content[0]);
    }

    internal Transform2 BuildTransform(float[] viewBox, float width, float height)
    {
        Transform2 transform = new Transform2();
        // Example: viewBox {10, 20, 200, 100} with width 400 and height 50 gives 2 and 0.5 here,
        // and the next call receives -10 and -20. viewBox needs at least four entries.
        transform.ayof(width / viewBox[2], height / viewBox[3]);
        transform.ayog(0f - viewBox[0], 0f - viewBox[1]);
        return transform;
    }
}
