/// <summary>
/// Path geometry queried through System.Drawing types: start, end and current points, dash pattern,
/// bounds and clip bounds, and the whole outline or subpaths and ranges by index. Segments report
/// width, kind and closed state by index; AddSegment appends one segment from two floats and a
/// flag.
/// </summary>
internal interface IPathGeometry
{
    System.Drawing.PointF GetStartPoint();
    float[] GetDashPattern();
    GlyphMetricsInfo GetGlyphMetrics(int p0);
    System.Drawing.Drawing2D.GraphicsPath GetSubPath(int p0);
    System.Drawing.RectangleF GetBounds2();
    System.Drawing.RectangleF GetClipBounds();
    System.Drawing.Drawing2D.GraphicsPath GetOutline();
    System.Drawing.PointF GetEndPoint();
    System.Drawing.PointF GetCurrentPoint();
    void SetCurrentPoint(System.Drawing.PointF p0);
    void AddSegment(float p0, float p1, bool p2);
    bool IsSegmentClosed(int p0);
    GlyphRun GetMatrix();
    float GetSegmentWidth(int p0);
    System.Drawing.Drawing2D.GraphicsPath GetRange(int p0, int p1);
    int GetSegmentKind(int p0);
    int GetCount();
    int ReadBits(int p0, int p1);
}
