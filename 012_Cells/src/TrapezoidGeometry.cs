/*
 * Builds a four-point trapezoid path inside rect, insetting one horizontal edge by s on both sides
 * according to Shape.rki.
 */
using System;

internal sealed class TrapezoidGeometry : ShapeBase2
{
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF rect)
    {
        float left = rect.X;
        float top = rect.Y;

        float w = rect.Width;
        float h = rect.Height;

        System.Drawing.PointF[] points1;

        float s = 0;
        points1 = new System.Drawing.PointF[4];
        // s is the first adjustment divided by 21600 and multiplied by the width: width 100 with
        // adjustment 5400 gives 25. With no adjustment, s falls back to about 0.255 of the width.
        if (Shape.rkv.amgj.Count > 0)
        {
            s = (float)(rect.Width * (System.Convert.ToSingle(((ShapeAdjustment)Shape.rkv.amgj[0]).aygm()) / 21600));
        }
        else
        {
            s = (float)(rect.Width * (float)0.2549537);
        }
        // Values 1 and 4 inset the bottom edge, 2 and 3 the top; any other value leaves all four
        // points at (0,0).
        switch (Shape.rki)
        {
            case 1:
            case 4:
                points1[0] = new System.Drawing.PointF(left, top);
                points1[1] = new System.Drawing.PointF(left + w, top);
                points1[2] = new System.Drawing.PointF(left + w - s, top + h);
                points1[3] = new System.Drawing.PointF(left + s, top + h);
                break;
            case 2:
            case 3:
                points1[0] = new System.Drawing.PointF(left + s, top);
                points1[1] = new System.Drawing.PointF(left + w - s, top);
                points1[2] = new System.Drawing.PointF(left + w, top + h);
                points1[3] = new System.Drawing.PointF(left, top + h);
                break;
        }

        System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
        gp.AddPolygon(points1);
        return gp;
    }
}
