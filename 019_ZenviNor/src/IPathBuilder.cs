/// <summary>
/// Path-building contract: begin a path; add polygons, arcs, curves, lines, ellipses, regions and
/// outlines within FloatRect bounds; apply a pen; and query whether the path is closed.
/// </summary>
internal interface IPathBuilder
{
    void BeginPath2();
    void AddPolyPolygon(char[] types, int[] points, int[] counts, bool closed);
    void AddArcSegment(FloatRect bounds, Offset2D start, Offset2D end, bool clockwise);
    void AddPoints(float[] points, bool closed);
    void AddCurveSegment(FloatRect bounds, Offset2D start, Offset2D end, bool clockwise);
    void AddRegion(FloatRect bounds, bool fill);
    void AddPathOutline(FloatRect bounds, bool fill);
    void AddEllipse(FloatRect bounds, float radiusX, float radiusY, bool fill);
    void AddLineSegment(FloatRect bounds, Offset2D start, Offset2D end, bool clockwise);
    void ApplyPen(FontGlyph pen);
    bool IsPathClosed();
}
