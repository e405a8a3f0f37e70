/// <summary>
/// Draws a LineTo record as a line from the device context's current position to the record's
/// point, using the context's pen. A separate class computes the squared distance between two
/// points.
/// </summary>
internal sealed class LineRenderer : RenderBase
{
    public LineRenderer()
    {
    }

    internal override void DrawLineTo(ParentState d, System.Drawing.Graphics v, MetafileDeviceContext c)
    {
        LineToRecord record = (LineToRecord)(object)d;
        System.Drawing.Point point = new System.Drawing.Point((int)record.GetX(), (int)record.GetY());
        if (c.GetPen() != null)
            v.DrawLine(c.GetPen(), c.GetCurrentPosition(), point);
        // The current position moves to the endpoint even when there is no pen, so the next line
        // starts there.
        c.SetCurrentPosition(point);
    }
}

internal sealed class PointMath
{
    public PointMath()
    {
    }

    /// <summary>
    /// Squared distance between two points.
    /// </summary>
    public static float SquaredDistance(PointValue first, PointValue second)
    {
        float tx = first.X - second.X;
        float ty = first.Y - second.Y;
        // No square root is taken: (0,0) and (3,4) give 25.
        return tx * tx + ty * ty;
    }
}
