/*
 * Draws arcs for an arc painter: the constructor builds one ArcPainter bound to this instance,
 * GetPainter returns it, and DrawArc2 forwards each arc to Graphics.DrawArc.
 */
using Aspose.Drawing;

internal sealed class ArcDrawer : ArcPainterBase
{
    private readonly ArcPainter painter;

    public ArcDrawer()
    {
        painter = new ArcPainter(this);
    }

    public override CommandProcessor GetPainter()
    {
        return painter;
    }

    protected override void DrawArc2(Rectangle rect, float startAngle, float sweepAngle, DrawingState state)
    {
        // The integer rectangle is cast to RectangleF so the float overload of DrawArc is used.
        state.d<Graphics>().DrawArc(state.jrm(), (RectangleF)rect, startAngle, sweepAngle);
    }
}
