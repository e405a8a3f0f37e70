/*
 * Renders a pie record by calling FillPie with the context's brush on the backend Graphics,
 * passing the fill rectangle and the record's Angle and Scale as the start and sweep angles.
 */
using Aspose.Drawing;

internal sealed class PieShapeRenderer : PieRendererBase
{
    private readonly RUh handler;

    public PieShapeRenderer()
        : base()
    {
        handler = new GraphicsRenderer(this);
    }

    public override RUh GetHandler()
    {
        return handler;
    }

    protected override void DrawPie(StyleRecord d, GraphicsContext v)
    {
        var s = d.Fill().zUEiFd();

        v.GetBackendState<Graphics>().FillPie(v.GetBrush(), s.X, s.Y, s.Width, s.Height, d.Angle(), d.Scale());
    }
}
