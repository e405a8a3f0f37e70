/// <summary>
/// Measures rectangles, arranges and locates points, returns a TransformMatrix as bounds, and binds
/// a font handler.
/// </summary>
internal interface IRectangleLayout {
    System.Drawing.RectangleF Measure(System.Drawing.RectangleF bounds);
    void Arrange(System.Drawing.PointF[] points);
    System.Drawing.PointF Locate(System.Drawing.PointF point);
    TransformMatrix GetBounds();
    void Bind(IFontHandler handler);
}
