/*
 * Reads gradient brushes into values for drawing: a radius, corner and radial points, and the
 * color stops added to a FloatParameterCommand.
 */
using SelneNo.FileFormats.Psd.Layers.FillSettings;
using System;
using System.Drawing;

internal static class GradientHelper
{
    public static float GetRadius(PathGradientBrush2 brush)
    {
        if (brush == null)
            throw new ArgumentNullException(StringTable.GetString(1522697568));
        RectangleF bounds = new BoundsCalculator().GetBounds(brush.dqsx);
        // Half of the larger side of the bounds of dqsx; for example, 100×40 bounds give a radius
        // of 50.
        return Math.Max(bounds.Width, bounds.Height) / 2f;
    }

    public static void AddGradientStops(FloatParameterCommand command, GradientBrush2 brush)
    {
        if (command == null)
            throw new ArgumentNullException(StringTable.GetString(1522697557));
        if (brush == null)
            throw new ArgumentNullException(StringTable.GetString(1522697566));
        // Explicit color stops from bewn() take priority. Without them, path brushes give two
        // stops and linear brushes give their start and end colors, while any other brush type
        // adds no stops.
        if (brush.bewn() != null)
        {
            GradientHelper.AddColorStops(command, brush.bewn());
        }
        else
        {
            if (brush is PathGradientBrush2)
            {
                GradientHelper.AddPathGradientStops(command, (PathGradientBrush2)brush);
                return;
            }
            if (brush is LinearGradientBrush2)
                GradientHelper.AddLinearGradientStops(command, (LinearGradientBrush2)brush);
        }
    }

    public static PointF GetPointOnEdge(double angle, RectangleF bounds)
    {
        // Chooses a corner by 90-degree range: up to 90 gives top-left, up to 180 top-right, up to
        // 270 bottom-right, and anything else bottom-left. Negative angles also give top-left.
        return angle <= 90.0 ? new PointF(bounds.Left, bounds.Top) : (angle <= 180.0 ? new PointF(bounds.Right, bounds.Top) : (angle <= 270.0 ? new PointF(bounds.Right, bounds.Bottom) : new PointF(bounds.Left, bounds.Bottom)));
    }

    public static PointF GetRadialPoint(double angle, RectangleF bounds)
    {
        // The point is offset from the top-left corner (X, Y), not from the center, by the larger
        // side of the bounds rather than half of it.
        float radius = Math.Max(bounds.Width, bounds.Height);
        double radians = GeometryMath.DegreesToRadians(angle);
        return new PointF(bounds.X + (float)Math.Cos(radians) * radius, bounds.Y + (float)Math.Sin(radians) * radius);
    }

    private static void AddColorStops(FloatParameterCommand command, ColorStop[] stops)
    {
        foreach (ColorStop stop in stops)
        {
            // Stops outside 0 to 1 are skipped, not clamped.
            if ((double)stop.GetPosition() >= 0.0 && (double)stop.GetPosition() <= 1.0)
                command.ApplyStyleValue(stop.GetPosition(), stop.GetColor());
        }
    }

    private static void AddPathGradientStops(FloatParameterCommand command, PathGradientBrush2 brush)
    {
        // The first dqtb color goes at 0 only if that array has entries; dqsy is always added at
        // 1.
        if (brush.dqtb != null && brush.dqtb.Length != 0)
            command.ApplyStyleValue(0.0f, brush.dqtb[0]);
        command.ApplyStyleValue(1f, brush.dqsy);
    }

    private static void AddLinearGradientStops(FloatParameterCommand command, LinearGradientBrush2 brush)
    {
        command.ApplyStyleValue(0.0f, brush.GetStartColor());
        command.ApplyStyleValue(1f, brush.GetEndColor());
    }
}
