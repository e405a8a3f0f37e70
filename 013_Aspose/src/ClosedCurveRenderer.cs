/// <summary>
/// Draws a closed curve through the source points on the host Graphics with the context's pen,
/// using the source's tension and the alternate fill mode, and exposes a GraphicsRenderer bound to
/// itself as its adapter.
/// </summary>
internal sealed class ClosedCurveRenderer : CurveRendererBase
{
    private readonly IRenderAdapter adapter;

    public ClosedCurveRenderer()
        : base()
    {
        this.adapter = new GraphicsRenderer(this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override IRenderAdapter Adapter()
    {
        return this.adapter;
    }

    protected override void DrawCurve(GroupSource source, GraphicsContext context)
    {
        context.GetHost<Aspose.Drawing.Graphics>().DrawClosedCurve(context.GetPen(), TransformRecordBase.ToPointArray(source.GetPoints()), source.GetTension(),
            Aspose.Drawing.Drawing2D.FillMode.Alternate);
    }
}
