/*
 * Abstract base that holds three float coordinates. Subclasses supply Draw, which takes a Renderer
 * and a PointF.
 */
using System.Drawing;

internal abstract class BaseShape
{
    internal float X;

    internal float Y;

    internal float Z;

    [dly(true)]
    public abstract void Draw(Renderer chart, PointF pt);
}
