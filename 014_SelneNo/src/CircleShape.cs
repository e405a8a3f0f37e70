/*
 * Derives arc and pie geometry from the inherited parameter array. Slots 0–2 and slots 3–5 each
 * give a point, plus a third value that serves both as a half-size and as an angle.
 */
using System.Drawing;

internal sealed class CircleShape : PaintOperationBase
{
    private PointF ArcStart() => new PointF(this.arrParms[0], this.arrParms[1]);
    private PointF ArcEnd() => new PointF(this.arrParms[3], this.arrParms[4]);
    private RectangleF ArcRectangle() => FromLeftTopRight(this.arrParms[0], this.arrParms[1], this.arrParms[2]);
    private RectangleF PieRectangle() => FromLeftTopRight(this.arrParms[3], this.arrParms[4], this.arrParms[5]);
    private float PieStartAngle() => this.arrParms[2];
    private float PieEndAngle() => this.arrParms[5];

    /// <summary>
    /// Builds a square centered on (left, top) with half-side right. For example, (10, 20, 5) gives
    /// x 5, y 15, and width and height 10.
    /// </summary>
    static private RectangleF FromLeftTopRight(float left, float top, float right)
        => new RectangleF(left - right, top - right, right * 2, right * 2);
}
