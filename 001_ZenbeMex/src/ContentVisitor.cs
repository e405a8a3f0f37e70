/// <summary>
/// Builds the contents of a GradientBrush by walking it with a visitor. Attach configures a fresh
/// visitor and hands it to the brush through zwb. Shapes are cloned into the current node and
/// images are added unchanged. Text runs are turned into shapes through the font provider, and
/// Finish moves current to its andn() when that is non-null.
/// </summary>
internal sealed class ContentVisitor : IElementVisitor
{
    private GradientBrush root;

    private GradientBrush current;

    private IFontProvider fontProvider;

    private IWarningHandler warningHandler;

    private bool flattenPaths;

    public ContentVisitor()
    {
    }

    internal static GradientBrush Attach(GradientBrush brush, bool flattenPaths, IFontProvider fontProvider, IWarningHandler warningHandler)
    {
        ContentVisitor visitor = new ContentVisitor();
        visitor.fontProvider = fontProvider;
        visitor.warningHandler = warningHandler;
        visitor.flattenPaths = flattenPaths;
        // The walk drives all the Visit and Finish callbacks below, and they share current, so the
        // fields must be set before this call.
        brush.zwb(visitor);
        // The result is whatever current holds once the walk ends, including any move made by
        // Finish.
        return visitor.current;
    }

    public override void Finish(GradientBrush brush)
    {
        if (current.andn() != null)
        {
            current = (GradientBrush)current.andn();
        }
    }

    public override void VisitNamed(Shape2 shape)
    {
        // flattenPaths is passed through, so the same visitor can add shapes flattened or not, as
        // Attach decided.
        current.bwow((DrawingElement)PathFlattener2.CloneShape(shape, flattenPaths));
    }

    public override void VisitLiteral(EmbeddedImage image)
    {
        current.bwow((DrawingElement)image);
        base.VisitLiteral(image);
    }

    public override void VisitGroup(TextRun run)
    {
        // Runs for which aifp() holds add nothing and skip the font lookup.
        if (run.aifp())
        {
            return;
        }
        // Font problems go to the shared warning handler, and the resulting shapes are added as
        // one batch.
        Shape2[] shapes = aov.aeiv(run, fontProvider, warningHandler, false);
        current.bwoy<Shape2>(shapes);
    }
}
