/*
 * Turns a DH record's ijd() points, each converted through kij, into a Point array. While
 * state.jrs() is true, they are added as a polygon to jrr(); otherwise a subclass draws them
 * through UUKiFd.
 */
using Aspose.Drawing;
internal abstract class PolygonRenderer : HandlerOwner
{
    protected abstract void UUKiFd(Point[] points, DrawingState state);
    protected PolygonRenderer()
    {
    }
    public override void G1iFd(FileHeader3 header, DrawingState state)
    {
        DH record = (DH)header;
        Point[] points = new Point[(int)record.ijd()];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = record.ije()[i].kij();
        }
        if (state.jrs())
        {
            state.jrr().AddPolygon(points);
            return;
        }
        this.UUKiFd(points, state);
    }
    internal override bool G1iFd(FileHeader3 header, DrawingState state)
    {
        return !state.jrs();
    }
}
