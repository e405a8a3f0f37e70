/*
 * Helpers for gradient fills. They measure a path gradient's radius, pick an anchor corner or
 * circle point for an angle, and write color stops to a PenWidthWriter. Render chooses explicit
 * segments if present, and otherwise the path or linear gradient's two end colors.
 */
using System;

internal static class ShapeRenderer5
{
    public static float GetRadius(PathGradientFill fill)
    {
        if (fill == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923684029));
        PathBuilderVisitor builder = new PathBuilderVisitor();
        FloatRect bounds = builder.Build(fill.GetPathData());
        // Half the larger side of the path bounds, so bounds of 40 by 20 give 20.
        return Math.Max(bounds.GetWidth(), bounds.GetHeight()) / 2;
    }

    public static void Render(PenWidthWriter writer, SegmentCollectionBase source)
    {
        if (writer == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923684024));
        if (source == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923684003));
        // Explicit segments take priority. A source with no segments that is neither gradient type
        // writes nothing.
        if (source.GetSegments() != null)
            WriteStops(writer, source.GetSegments());
        else if (source is PathGradientFill pathGradient)
            WritePathGradient(writer, pathGradient);
        else if (source is LinearGradientFill linearGradient) WriteLinearGradient(writer, linearGradient);
    }

    /// <summary>
    /// Angles up to 90, including negatives, give top-left. 135 gives top-right, 200 gives
    /// bottom-right, and anything above 270 gives bottom-left.
    /// </summary>
    public static Offset2D GetAnchorPoint(double angle, FloatRect bounds) =>
        angle <= 90 ? new Offset2D(bounds.GetLeft(), bounds.GetTop()) :
        angle <= 180 ? new Offset2D(bounds.GetRight(), bounds.GetTop()) :
        angle <= 270 ? new Offset2D(bounds.GetRight(), bounds.GetBottom()) :
        new Offset2D(bounds.GetLeft(), bounds.GetBottom());

    public static Offset2D GetPointOnCircle(double angle, FloatRect bounds)
    {
        // Here the radius is the full larger side, not half as in GetRadius. For bounds at (0,0)
        // sized 10 by 4 and angle 0, the point is (10,0).
        float radius = Math.Max(bounds.GetWidth(), bounds.GetHeight());
        double radians = GeometryHelper2.ToRadians(angle);
        float x = bounds.GetX() + (float)Math.Cos(radians) * radius;
        float y = bounds.GetY() + (float)Math.Sin(radians) * radius;
        return new Offset2D(x, y);
    }

    private static void WriteStops(PenWidthWriter writer, UnitScaleInfo[] stops)
    {
        foreach (UnitScaleInfo stop in stops)
            if (stop.GetScale() >= 0 && stop.GetScale() <= 1)
                writer.WriteCommand(stop.GetScale(), stop.GetUnits());
    }

    private static void WritePathGradient(PenWidthWriter writer, PathGradientFill fill)
    {
        // Only the first surround color is used, at position 0. The center color always goes at
        // position 1.
        if (fill.GetSurroundColors() != null && fill.GetSurroundColors().Length > 0)
            writer.WriteCommand(0, fill.GetSurroundColors()[0]);
        writer.WriteCommand(1, fill.GetCenterColor());
    }

    private static void WriteLinearGradient(PenWidthWriter writer, LinearGradientFill fill)
    {
        writer.WriteCommand(0, fill.GetStartColor());
        writer.WriteCommand(1, fill.GetEndColor());
    }
}
