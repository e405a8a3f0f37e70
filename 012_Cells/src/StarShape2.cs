/*
 * Draws a ten-pointed star fitted to a rectangle and places text inside it. CreatePath builds the
 * outline from ten outer and ten inner vertices and sizes the inner ones from the first shape
 * adjustment. It also stores a text rectangle taken from three inner vertices, and DrawContent
 * later draws text into that rectangle, so CreatePath must run first. GetStarPoints returns only
 * the ten outer points, without rounding.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class StarShape2 : ShapeBase3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RectangleF textBounds = RectangleF.Empty;

    internal StarShape2(Canvas canvas, float left, float top, Shape2 shape) : base(canvas, left, top, shape)
    {
    }

    internal override GraphicsPath CreatePath(RectangleF bounds)
    {
        float x = bounds.X;
        float y = bounds.Y;
        float width = bounds.Width;
        float height = bounds.Height;
        // The default used when no adjustment is given; adjustment values are read on a 100000
        // scale.
        float adjustment = 42533f;
        if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 0)
            adjustment = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]);
        // Both branches come to height × adjustment / 100000. With a height of 100 and the
        // default, the inner radius is 42.533.
        float innerRadius = width > height
            ? Math.Min(width, height) * adjustment / 100000f
            : Math.Max(width, height) * adjustment / 100000f;

        // Widening by 1/cos 18° and shifting x left by half the gain puts the outer points at ±18°
        // on the rectangle's side edges. A width of 100 becomes about 105.15, and x moves left by
        // about 2.57.
        width = (float)(width / Math.Cos(AngleMath2.ToRadians(18d)));
        float innerOffset = bounds.Height / 2f - innerRadius;
        // This equals twice the inner radius, 85.066 in the example, and innerWidth scales it by
        // the widened aspect ratio.
        float innerHeight = height - 2f * innerOffset;
        float innerWidth = innerHeight * width / height;
        x = (float)(x - width * (1d - Math.Cos(AngleMath2.ToRadians(18d))) / 2d);

        GraphicsPath path = new GraphicsPath();
        PointF[] segment = new PointF[3];
        PointF[] anchors = new PointF[3];
        for (int i = 0; i < 10; i++)
        {
            // Outer vertices sit at 18° + 36°·i, and y uses minus sine because screen y grows
            // downward. The int cast truncates toward zero, so 12.9 becomes 12.
            segment[0] = new PointF(
                (float)(int)(x + width / 2f + Math.Cos(AngleMath2.ToRadians(18 + i * 36)) * width / 2d),
                (float)(int)(y + height / 2f + -Math.Sin(AngleMath2.ToRadians(18 + i * 36)) * height / 2d));
            segment[2] = new PointF(
                (float)(int)(x + width / 2f + Math.Cos(AngleMath2.ToRadians(18 + (i + 1) * 36)) * width / 2d),
                (float)(int)(y + height / 2f + -Math.Sin(AngleMath2.ToRadians(18 + (i + 1) * 36)) * height / 2d));
            // The inner vertex between two outer ones lies at 36° + 36°·i on the smaller ellipse.
            segment[1] = new PointF(
                (float)(int)(x + width / 2f + Math.Cos(AngleMath2.ToRadians(36 + i * 36)) * innerWidth / 2d),
                (float)(int)(y + height / 2f + -Math.Sin(AngleMath2.ToRadians(36 + i * 36)) * innerHeight / 2d));
            path.AddLine(segment[0], segment[1]);
            path.AddLine(segment[1], segment[2]);
            // The inner vertices at 36°, 144° and 216° give the text area's right edge, upper-left
            // corner and bottom edge.
            if (i == 0)
                anchors[0] = new PointF(segment[1].X, segment[1].Y);
            else if (i == 3)
                anchors[1] = new PointF(segment[1].X, segment[1].Y);
            else if (i == 5)
                anchors[2] = new PointF(segment[1].X, segment[1].Y);
        }

        textBounds.X = anchors[1].X;
        textBounds.Y = anchors[1].Y;
        textBounds.Width = anchors[0].X - anchors[1].X;
        textBounds.Height = anchors[2].Y - anchors[1].Y;
        return path;
    }

    internal override void DrawContent()
    {
        base.DrawText(textBounds);
    }

    internal static PointF[] GetStarPoints(RectangleF bounds)
    {
        float width = bounds.Width;
        float height = bounds.Height;
        float x = bounds.X;
        float y = bounds.Y;
        // Uses the same widening and shift as CreatePath, but the points start at -18°, use plus
        // sine and are not rounded.
        width = (float)(width / Math.Cos(AngleMath2.ToRadians(18d)));
        x = (float)(x - width * (1d - Math.Cos(AngleMath2.ToRadians(18d))) / 2d);
        PointF[] points = new PointF[10];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new PointF(
                (float)(x + width / 2f + Math.Cos(AngleMath2.ToRadians(-18 + i * 36)) * width / 2d),
                (float)(y + height / 2f + Math.Sin(AngleMath2.ToRadians(-18 + i * 36)) * height / 2d));
        }
        return points;
    }
}
