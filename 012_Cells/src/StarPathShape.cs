/*
 * Builds a four-pointed star path that fills the bounds. The outer points lie at 0, 90, 180 and
 * 270 degrees on the bounding ellipse. The inner points lie at 45-degree offsets on a smaller
 * ellipse, whose size comes from the first shape adjustment or a default factor.
 */
using System.Drawing;

internal sealed class StarPathShape : ShapeBase2
{
    internal override System.Drawing.Drawing2D.GraphicsPath BuildPath(RectangleF bounds)
    {
        float height;

        int i;

        PointF[] points;

        float width, left = bounds.X, top = bounds.Y;
        width = bounds.Width;
        height = bounds.Height;
        float inset = 0.0f;
        // The adjustment is read on a 0–10800 scale. For example, a height of 100 with an
        // adjustment of 5400 gives an inset of 25.
        if (RenderContext.Current.Adjustments.Count > 0)
        {
            inset = height / 2.0f * (1.0f - System.Convert.ToSingle(((ShapeAdjustment)RenderContext.Current.Adjustments[0]).GetValue()) / 10800.0f);
        }
        else
        {
            inset = height / 2.0f * 0.24898148f;
        }

        System.Drawing.Drawing2D.GraphicsPath path;
        // margin works out to height/2 × adjustment/10800, and innerHeight to twice the inset.
        // innerWidth keeps the aspect ratio of the bounds. With the example above, margin is 25
        // and innerHeight is 50.
        float margin = height / 2.0f - inset, innerHeight = height - 2.0f * margin, innerWidth = innerHeight * width / height;
        path = new System.Drawing.Drawing2D.GraphicsPath();
        points = new PointF[3];
        for (i = 0; i < 4; i++)
        {
            // The sine is negated because y grows downward, so 90 degrees is the top point.
            points[0] = new PointF((float)(left + width / 2.0f + System.Math.Cos(AngleMath.ToRadians(i * 90)) * (width / 2.0)), (float)(top + height / 2.0f + -System.Math.Sin(AngleMath.ToRadians(i * 90)) * (height / 2.0)));
            points[1] = new PointF((float)(left + width / 2.0f + System.Math.Cos(AngleMath.ToRadians(45 + i * 90)) * (innerWidth / 2.0)), (float)(top + height / 2.0f + -System.Math.Sin(AngleMath.ToRadians(45 + i * 90)) * (innerHeight / 2.0)));
            points[2] =
                new PointF((float)(left + width / 2.0f + System.Math.Cos(AngleMath.ToRadians((i + 1) * 90)) * (width / 2.0)),
                    (float)(top + height / 2.0f + -System.Math.Sin(AngleMath.ToRadians((i + 1) * 90)) * (height / 2.0)));
            // Each pass adds two lines, out to an inner point and back to the next outer point.
            // Four passes return to the starting point, but no CloseFigure call is made.
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
        }

        return path;
    }
}
